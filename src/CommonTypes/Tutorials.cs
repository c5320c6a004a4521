/*
 * Maps tutorial stage numbers to the stage that follows, to linked quest IDs and to localized
 * popup text. The stage constants tie it together. tutorialOrdering is the sequence that
 * getNextTutorial walks. The private tutorialQuests array pairs stages with quest IDs and is
 * searched in both directions. Three switch methods return header, body and reward text for a
 * stage or popup ID. Stages below 65 and quest-version stages from 100 up share one ordering,
 * while the negative constants are popup action values rather than stages. Unknown IDs give -1
 * from the lookups and string.Empty from the text methods.
 */
using System;

namespace CommonTypes
{
	/// <summary>
	/// Holds no instance state: every member is static or const, so it is used only through the
	/// class name.
	/// </summary>
	public class Tutorials
	{
		// pairs of tutorial stage and the quest linked to it
		private static int[] tutorialQuests = new int[]{
			STAGE_QUESTS_APPLE_FARM, 1,
				STAGE_QUESTS_WOODCUTTER, 2,
				STAGE_QUESTS_RESEARCH_ARTS, 4,
				STAGE_QUESTS_HONOUR_TAB, 5,
				STAGE_QUESTS_PROMOTE, 6,
				STAGE_QUESTS_CARD_POINTS, 13,
				STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD, 7,
				STAGE_QUESTS_INCREASE_POPULARITY, 14,
				STAGE_QUESTS_CASTLE_SCREEN, 9,
				STAGE_QUESTS_ENCLOSE_KEEP, 10,
				STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD, 11
			};

		// TUTORIAL PAGES
		// stage values must be greater than 0 and less than STAGE_TUTORIAL_END
		public const int	STAGE_TUTORIAL_COMPLETE					= -1;
		/// <summary>
		/// Stage 0 is not in tutorialOrdering; getNextTutorial treats it as "not started yet" and
		/// answers with the first entry, STAGE_WELCOME_MESSAGE.
		/// </summary>
		public const int	STAGE_STARTING_POINT					= 0;
		public const int	STAGE_WELCOME_MESSAGE					= 1;
		public const int	STAGE_QUESTS_APPLE_FARM					= 2;
		public const int	STAGE_QUESTS_WOODCUTTER					= 3;

		// STAGE 4 is now obsolete - this stage was used to trigger the card built tutorial when world map was shown
		public const int	STAGE_QUESTS_RESEARCH_ARTS				= 5;		
		public const int	STAGE_QUESTS_HONOUR_TAB					= 6;
		public const int	STAGE_QUESTS_PROMOTE					= 7;
		public const int	STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD		= 8;
		// stage value 9 is obsolete - this stage was used to trigger the card built tutorial when world map was shown
		public const int	STAGE_QUESTS_CASTLE_SCREEN				= 10;
		public const int	STAGE_QUESTS_ENCLOSE_KEEP				= 11;
		public const int	STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD			= 12;
		/// <summary>
		/// Used only by getTutorialBodyText; it is not in tutorialOrdering, so getNextTutorial
		/// returns STAGE_TUTORIAL_COMPLETE for it.
		/// </summary>
		public const int	STAGE_TUTORIAL_END						= 65;

		// QUEST VERSION OF TUTORIALS
		// Tutorial stage values must be greater than or equal to 100 and less than 255
		public const int	STAGE_VISIT_VILLAGE_TAB					= 100;
		/// <summary>
		/// Left out of tutorialOrdering on purpose: getNextTutorial special-cases it and returns
		/// STAGE_QUESTS_WOODCUTTER, so the tutorial resumes in the normal order after the reward is
		/// claimed.
		/// </summary>
		public const int	STAGE_CLAIMING_YOUR_REWARD				= 101;
		public const int	STAGE_QUESTS_CARD_POINTS				= 102;
		public const int	STAGE_QUESTS_INCREASE_POPULARITY		= 103;
		/// <summary>
		/// Has no header, body or reward text and is not in tutorialOrdering, so getNextTutorial
		/// returns STAGE_TUTORIAL_COMPLETE for it.
		/// </summary>
		public const int	STAGE_QUESTS_PREMIUM_EXPLANATION		= 110;
		/// <summary>
		/// Last real stage in tutorialOrdering: its successor there is STAGE_TUTORIAL_COMPLETE, so
		/// getNextTutorial(104) returns -1.
		/// </summary>
		public const int	STAGE_AN_ATTACK							= 104;
		public const int	STAGE_MAP_MOVE							= 105;

		// Action values for popups
		public const int	ADVANCE_TUTORIAL						= -2;
		public const int	COMPLETE_TUTORIAL						= -3;
		public const int	RESTART_TUTORIAL						= -4;
		public const int	RESUME_TUTORIAL							= -5;
		/// <summary>
		/// Unlike the other action values, this one has its own header and body text in the text
		/// methods.
		/// </summary>
		public const int	END_TUTORIAL_POPUP						= -100;

		/// <summary>
		/// Returns the stage after currentTutorial, in three tiers: the starting point, then the
		/// position in tutorialOrdering, then the CLAIMING_YOUR_REWARD special case. Any other
		/// value, including -1, 65, 110 and the action values, yields STAGE_TUTORIAL_COMPLETE.
		/// </summary>
		public static int getNextTutorial( int currentTutorial )
		{
			// Stage 0 is checked first because it does not appear in tutorialOrdering, so the loop
			// below would miss it.
			if( currentTutorial == STAGE_STARTING_POINT )
				return tutorialOrdering[0];

			// Stops one short of the end so that i + 1 stays in range. The final
			// STAGE_TUTORIAL_COMPLETE is therefore only ever returned, never matched. Example: 105
			// (MAP_MOVE) is at index 2, so 2 (APPLE_FARM) at index 3 is returned. -1 at index 15
			// returns the -1 at index 16.
			for( int i = 0; i < tutorialOrdering.Length - 1; i++ )
			{
				if( tutorialOrdering[i] == currentTutorial )
					return tutorialOrdering[i + 1];
			}

			// Reached only for values the ordering does not contain. 101 is not in the ordering,
			// so it would otherwise fall through to STAGE_TUTORIAL_COMPLETE.
			if( currentTutorial == STAGE_CLAIMING_YOUR_REWARD )
				return STAGE_QUESTS_WOODCUTTER;

			// Also covers every stage or action value not listed above, so callers cannot tell an
			// unknown input from a finished tutorial.
			return STAGE_TUTORIAL_COMPLETE;
		}

		/// <summary>
		/// Finds the quest linked to a stage by scanning the even positions of tutorialQuests and
		/// returning the element after the match. Example: STAGE_QUESTS_PROMOTE (7) matches the
		/// pair at index 8, so the result is 6.
		/// </summary>
		public static int getTutorialQuest( int tutorialStage )
		{
			// tutorialQuests.Length / 2 is the number of pairs (11). Indexing with i * 2 keeps
			// every read on a stage slot and never on a quest slot.
			for( int i = 0; i < tutorialQuests.Length / 2; i++ )
			{
				if( tutorialQuests[i * 2] == tutorialStage )
					return tutorialQuests[i * 2 + 1];
			}

			// Stages without a linked quest, such as the welcome, village tab, map move, claiming
			// reward and attack stages, return -1.
			return -1;
		}

		/// <summary>
		/// Reverse of getTutorialQuest: it matches the quest in the odd slot and returns the stage
		/// before it. Example: quest 14 returns 103 (STAGE_QUESTS_INCREASE_POPULARITY). The quest
		/// IDs in the table are all distinct, so the first match is the only one.
		/// </summary>
		public static int getQuestsTutorialStage( int quest )
		{
			for( int i = 0; i < tutorialQuests.Length / 2; i++ )
			{
				// A quest ID missing from the table, such as 3, 8 or 12, falls through to -1.
				if( tutorialQuests[i * 2 + 1] == quest )
					return tutorialQuests[i * 2];
			}

			return -1;
		}

		/// <summary>
		/// Each case passes a translation key and a default English string to SK.Text and returns
		/// its result. Covered IDs are the stages plus END_TUTORIAL_POPUP. STAGE_TUTORIAL_END and
		/// STAGE_QUESTS_PREMIUM_EXPLANATION have no header.
		/// </summary>
		public static string getTutorialHeaderText( int tutorialID )
		{
			switch (tutorialID)
			{
			case STAGE_WELCOME_MESSAGE:
				return SK.Text( "TUTORIAL_HEADER_WELCOME_MESSAGE", "Your Trusted Advisor" );
			case STAGE_VISIT_VILLAGE_TAB:
				return SK.Text( "TUTORIAL_HEADER_VISIT_VILLAGE_TAB", "Your Village" );
			case STAGE_MAP_MOVE:
				return SK.Text( "TUTORIAL_HEADER_MAP_MOVE", "Moving (scrolling) around the map" );
			case STAGE_QUESTS_APPLE_FARM:
				return SK.Text( "TUTORIAL_HEADER_APPLE_FARM", "Feeding the Peasants" );
			case STAGE_CLAIMING_YOUR_REWARD:
				return SK.Text( "TUTORIAL_HEADER_CLAIMING_YOUR_REWARD", "Claiming your reward" );
			case STAGE_QUESTS_WOODCUTTER:
				return SK.Text( "TUTORIAL_HEADER_WOODCUTTER", "Wood needed" );
			case STAGE_QUESTS_RESEARCH_ARTS:
				return SK.Text( "TUTORIAL_HEADER_RESEARCH_ARTS", "Research" );
			case STAGE_QUESTS_HONOUR_TAB:
				return SK.Text( "TUTORIAL_HEADER_HONOUR_TAB", "Honour" );
			case STAGE_QUESTS_PROMOTE:
				return SK.Text( "TUTORIAL_HEADER_PROMOTE", "Promotion" );
			case STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD:
				// The translation keys do not always follow the constant names: this stage uses
				// PLAY_ORCHARD_CARD keys in all three text methods. Renaming a constant therefore
				// leaves its key unchanged.
				return SK.Text( "TUTORIAL_HEADER_PLAY_ORCHARD_CARD", "Strategy Cards" );
			case STAGE_QUESTS_CARD_POINTS:
				return SK.Text( "TUTORIAL_HEADER_CARD_POINTS", "Card Points" );
			case STAGE_QUESTS_INCREASE_POPULARITY:
				return SK.Text( "TUTORIAL_HEADER_INCREASE_POPULARITY", "Increasing popularity" );
			case STAGE_QUESTS_CASTLE_SCREEN:
				return SK.Text( "TUTORIAL_HEADER_CASTLE_SCREEN", "Your Castle" );
			case STAGE_QUESTS_ENCLOSE_KEEP:
				return SK.Text( "TUTORIAL_HEADER_ENCLOSE_KEEP", "Enclosing the Keep" );
			case STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD:
				return SK.Text( "TUTORIAL_HEADER_PLAY_COMPLETE_CASTLE_CARD", "Castle Complete" );
			case STAGE_AN_ATTACK:
				return SK.Text( "TUTORIAL_HEADER_AN_ATTACK", "An Attack!..." );
			// The header for the popup action value is looked up through the same switch as the
			// stage headers, because action values and stage numbers never overlap.
			case END_TUTORIAL_POPUP:
				return SK.Text( "TUTORIAL_HEADER_END_TUTORIAL_POPUP", "Exit tutorial confirm" );
			// Unknown IDs give an empty header rather than a key or placeholder.
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Most bodies join two SK.Text results with a blank line ("\n\n"), so each paragraph has
		/// its own key and default text. MAP_MOVE and TUTORIAL_END use a single key.
		/// </summary>
		public static string getTutorialBodyText( int tutorialID )
		{
			switch (tutorialID)
			{
			case STAGE_WELCOME_MESSAGE:
				return SK.Text( "TUTORIAL_BODY_WELCOME_MESSAGE_1", "Welcome Sire, I am here to show you a few basics of the game." ) + "\n\n" + SK.Text( "TUTORIAL_BODY_WELCOME_MESSAGE_2", "As I am an important person, following my advice will bring you many big rewards that will get your kingdom off to a flying start." );
			case STAGE_VISIT_VILLAGE_TAB:
				return SK.Text( "TUTORIAL_BODY_VISIT_VILLAGE_TAB_1", "Your village is shown on the map above. It sits inside the boundary of your 'Parish'." ) + "\n\n" + SK.Text( "TUTORIAL_BODY_VISIT_VILLAGE_TAB_2", "Let's go to your village by clicking on the village tab at the top." );
			case STAGE_MAP_MOVE:
				return SK.Text( "TUTORIAL_BODY_MAP_MOVE_1", "To move around the map, click and hold the left mouse button while moving the mouse. Try it now..." );
			case STAGE_QUESTS_APPLE_FARM:
				return SK.Text( "TUTORIAL_BODY_APPLE_FARM_1", "We have a little food in our granary, but none being produced. We need to place an apple farm near our granary." ) + "\n\n" + SK.Text( "TUTORIAL_BODY_APPLE_FARM_2", "Click on the food buildings icon on the build control and select and build an apple farm." );
			case STAGE_CLAIMING_YOUR_REWARD:
				return SK.Text( "TUTORIAL_BODY_CLAIMING_YOUR_REWARD_1", "Well done Sire. Your granary stocks are on the up!" ) + "\n\n" + SK.Text( "TUTORIAL_BODY_CLAIMING_YOUR_REWARD_2", "Claim your first reward at the quests screen." );
			case STAGE_QUESTS_WOODCUTTER:
				return SK.Text( "TUTORIAL_QUESTS_WOODCUTTER_1", "If we plan to construct more buildings in our village then we will need to increase supplies of both wood and stone." ) + "\n\n" + SK.Text( "TUTORIAL_QUESTS_WOODCUTTER_2", "Build 1 woodcutter near the trees and 1 quarry on the stone to claim your next reward." );
			case STAGE_QUESTS_RESEARCH_ARTS:
				return SK.Text( "TUTORIAL_QUESTS_RESEARCH_ARTS_1", "There are 100's of areas that in time you will be able to research Sire, and your skill and wisdom will be needed in spending your valuable research points." ) + "\n\n" + SK.Text( "TUTORIAL_QUESTS_RESEARCH_ARTS_2", "For now, please go and research Arts one level to claim your next reward." );
			case STAGE_QUESTS_HONOUR_TAB:
				return SK.Text( "TUTORIAL_QUESTS_HONOUR_TAB_1", "To rise in rank and gain status in the kingdom, you must gain honour Sire." ) + "\n\n" + SK.Text( "TUTORIAL_QUESTS_HONOUR_TAB_2", "One way to gain honour is by having a high popularity. Open the honour control to see how much you are gaining a day from your popularity. " );
			case STAGE_QUESTS_PROMOTE:
				return SK.Text( "TUTORIAL_QUESTS_PROMOTE_1", "As you can see your Arts research has increased your daily honour multiplier, how clever of you Sire." ) + "\n\n" + SK.Text( "TUTORIAL_QUESTS_PROMOTE_2", "Now I feel it's time for you to go up in the world. Click on the rank icon and see if you have enough honour to promote yourself to the heady rank of 'Bumpkin'. " );
			case STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD:
				return SK.Text( "TUTORIAL_QUESTS_PLAY_ORCHARD_CARD_1", "Let's play your Strategy Card to see how effective it is." ) + "\n\n" + SK.Text( "TUTORIAL_QUESTS_PLAY_ORCHARD_CARD_2", "Click on the 'Show All Cards' symbol and play the 'Woodsmanship' card you just received." );
			case STAGE_QUESTS_CARD_POINTS:
				return SK.Text( "TUTORIAL_QUESTS_CARD_POINTS_1", "Card points are only usually collected from trading in a set of 5 cards, but once you have them you can use them to select the exact card you want." ) + "\n\n" + SK.Text( "TUTORIAL_QUESTS_CARD_POINTS_2", "Go to a card screen, select 'Swap Cards', then 'Get Cards' and buy a 'Small Wood Haul' card." );
			case STAGE_QUESTS_INCREASE_POPULARITY:
				return SK.Text( "TUTORIAL_QUESTS_INCREASE_POPULARITY_1", "I have one more lesson to teach you on managing your village and that is popularity. Simply put the more popular you are the quicker peasants will come to your village, and the more unpopular you are, the quicker they will leave." ) + "\n\n" + SK.Text( "TUTORIAL_QUESTS_INCREASE_POPULARITY_2", "Let's increase your popularity by lowering the tax rate. Click on the popularity control and lower the rate to a 'Small Bribe'. " );
			case STAGE_QUESTS_CASTLE_SCREEN:
				return SK.Text( "TUTORIAL_QUESTS_CASTLE_SCREEN_1", "Now I need to teach you how to build your castle my Lord." ) + "\n\n" + SK.Text( "TUTORIAL_QUESTS_CASTLE_SCREEN_2", "Go to the castle screen to claim a reward." );
			case STAGE_QUESTS_ENCLOSE_KEEP:
				return SK.Text( "TUTORIAL_QUESTS_ENCLOSE_KEEP_1", "Later in the game if your keep is not enclosed your popularity will suffer, not to mention that your defences will have a big hole in them!" ) + "\n\n" + SK.Text( "TUTORIAL_QUESTS_ENCLOSE_KEEP_2", "Go to the wooden structures part of the castle build screen and place wooden walls to enclose your castle." );
			case STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD:
				return SK.Text( "TUTORIAL_QUESTS_PLAY_COMPLETE_CASTLE_CARD_1", "There are rumours of trouble in the land my liege, it would be a good idea to get our simple castle defences finished." ) + "\n\n" + SK.Text( "TUTORIAL_QUESTS_PLAY_COMPLETE_CASTLE_CARD_2", "You can see how long the current castle will take to build on the castle build panel. Let's shorten that time by playing the 'Castle Designer' card I just awarded you." );
			case STAGE_AN_ATTACK:
				return SK.Text( "TUTORIAL_BODY_AN_ATTACK_1", "Oh my, we appear to be under attack Sire! I will now need to run away." ) + "\n\n" + SK.Text( "TUTORIAL_BODY_AN_ATTACK_2", "Your new castle will hold my Lord and in the meanwhile I will leave you with a new challenge, 'Quests'. Go to the Quest screen and select which task you will next complete to bring great rewards to your kingdom.  Fare thee well Sire..." );
			case END_TUTORIAL_POPUP:
				return SK.Text( "TUTORIAL_BODY_END_TUTORIAL_POPUP_1", "Are you sure you want to do this Sire?" ) + "\n\n" + SK.Text( "TUTORIAL_BODY_END_TUTORIAL_POPUP_2", "You will miss out on the many big rewards and advantages that following my advice brings?  " );
			// This is the only place STAGE_TUTORIAL_END gets any text; the header and reward
			// methods have no case for it.
			case STAGE_TUTORIAL_END:
				return SK.Text( "TUTORIAL_STAGE_TUTORIAL_END", "The end of the tutorial!" );
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Has exactly one case for each stage in tutorialQuests, the 11 stages that have a linked
		/// quest. A reward text exists only where getTutorialQuest returns a quest, so a stage
		/// added to that table needs a case here too.
		/// </summary>
		public static string getTutorialRewardText( int tutorialID )
		{
			switch (tutorialID)
			{
			case STAGE_QUESTS_APPLE_FARM:
				return SK.Text( "TUTORIAL_REWARD_APPLE_FARM", "More apples for the granary, splendid. Later this will let you increase your ration level, which in turn will boost your village's popularity." );
			case STAGE_QUESTS_WOODCUTTER:
				return SK.Text( "TUTORIAL_REWARD_WOODCUTTER", "Here are some more building supplies for you, as you progress through the game you will need these 2 vital resources, to build not just your village, but also your castle." );
			case STAGE_QUESTS_RESEARCH_ARTS:
				return SK.Text( "TUTORIAL_REWARD_RESEARCH_ARTS", "I have given you your research point back, I know how much players value them! With your new Arts research in place however your honour will increase more quickly and honour is what I want to talk about next." );
			case STAGE_QUESTS_HONOUR_TAB:
				return SK.Text( "TUTORIAL_REWARD_HONOUR_TAB", "More honour Sire, that's what I advise you need as a budding Lord. There are many other ways to get it, such as holding banquets, fighting well, helping the parish, but that's all for later... " );
			case STAGE_QUESTS_PROMOTE:
				return SK.Text( "TUTORIAL_REWARD_PROMOTE", "Bumpkin eh, well I am impressed, you certainly outrank me now. Each promotion will give you a new ration of research points to spend, as well as opening up new options and researches to you. For now however here is a valuable Strategy Card as a reward." );
			case STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD:
				return SK.Text( "TUTORIAL_REWARD_PLAY_ORCHARD_CARD", "Strategy Cards are really powerful and there are 100's of types that affect all areas of the game. You will get free cards as you go through the game, but you can always buy more at any time. As a reward I have given you some card points for you to trade in." );
			case STAGE_QUESTS_CARD_POINTS:
				return SK.Text( "TUTORIAL_REWARD_CARD_POINTS", "Premium Tokens give you many great advantages whilst you play such as build and research queues. They also give you many big benefits whilst you are offline, automatically sending out your traders, armies and recruiting soldiers to your cause. This token is now in play and will let you try Premium for 2 days." );
			case STAGE_QUESTS_INCREASE_POPULARITY:
				return SK.Text( "TUTORIAL_REWARD_INCREASE_POPULARITY", "Well if you are going to bribe your peasants you are going to need all the gold you can get! I would advise you to put your taxes back up again by the way!" );
			case STAGE_QUESTS_CASTLE_SCREEN:
				return SK.Text( "TUTORIAL_REWARD_CASTLE_SCREEN", "Right now you should concentrate on putting up a simple wooden defence. Wooden castles aren't as strong but they are much quicker to build." );
			case STAGE_QUESTS_ENCLOSE_KEEP:
				return SK.Text( "TUTORIAL_REWARD_ENCLOSE_KEEP", "As a reward I have given you a 'Castle designer' card. This will be very useful for your next task. Over time you will discover that there are many other types of strategy cards and that the skill lies in deciding when is the most advantageous time to play them." );
			case STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD:
				return SK.Text( "TUTORIAL_REWARD_PLAY_COMPLETE_CASTLE_CARD", "Over time your castle will grow into a mighty stronghold, but for now these fortifications should see you safe for a while. Don't forget you can also research a few castle upgrades as well, if you want to be doubly sure of your safety!" );
			// Stages without a linked quest, and all action values, return an empty reward text.
			default:
				return string.Empty;
			}
		}

		// Tutorial stages 4 & 9 are obsolete and are no longer used
		public static int[] tutorialOrdering = new int[] {	STAGE_WELCOME_MESSAGE, STAGE_VISIT_VILLAGE_TAB, STAGE_MAP_MOVE,
			STAGE_QUESTS_APPLE_FARM, STAGE_QUESTS_WOODCUTTER, STAGE_QUESTS_RESEARCH_ARTS, STAGE_QUESTS_HONOUR_TAB,
			STAGE_QUESTS_PROMOTE, STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD, STAGE_QUESTS_CARD_POINTS, STAGE_QUESTS_INCREASE_POPULARITY, STAGE_QUESTS_CASTLE_SCREEN,
			STAGE_QUESTS_ENCLOSE_KEEP, STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD, STAGE_AN_ATTACK, STAGE_TUTORIAL_COMPLETE, STAGE_TUTORIAL_COMPLETE
		};
	}
}
