/*
 * Checks the game's rules code directly, with no full game run and mostly no server. Covers
 * exchange prices, report parsing, card effects, the research queue, mail links, the blocked list
 * and quest rewards. Most tests build the data objects themselves and call the game's static or
 * instance methods on them. Internal helpers are reached through reflection. The premium-token
 * test is the only one that talks over the network: it starts a local HTTP listener, points the
 * game's profile URLs and RPC component at it, and puts the saved globals back afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CommonTypes;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using static KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes.ParsedReportDataTypes;
using UnityEngine;
using UnityEngine.Internal;
using WelneVan.Unity.XMLRPC;
using Xunit;

namespace Kingdoms.Tests
{
	public class GameRulesTests
	{
		// TradeMenuHelper is internal to the game assembly.
		static int Trade(string method, params object[] args)
		{
			// The type is looked up by its bare name in the game assembly and the method by name
			// alone, then invoked with a null target, so it must be static. Its boxed result is
			// unboxed straight to int, so a method returning any other type throws
			// InvalidCastException.
			return (int)typeof(GameEngine).Assembly.GetType("TradeMenuHelper").GetMethod(method).Invoke(null, args);
		}

		/// <summary>
		/// Fills in only the report type, the user the report is about and the two generic data
		/// fields, which is all the parsers tested here read; tests needing village ids set them
		/// afterwards.
		/// </summary>
		static GetReport_ReturnType Report(int type, int data1, int data2)
		{
			GetReport_ReturnType report = new GetReport_ReturnType();
			report.reportType = (short)type;
			report.reportAboutUser = "Tom";
			report.genericData1 = data1;
			report.genericData2 = data2;
			return report;
		}

		static T Parse<T>(int type, int data1, int data2)
		{
			// The cast through object lets any parsed subtype come back as T; a parser result of
			// another type throws InvalidCastException, while a null result passes through as
			// null.
			return (T)(object)ParsedReportDataTypes.parse(Report(type, data1, data2));
		}

		[Fact]
		public void ExchangePricesFallAsStockRisesAndSellingFetchesAFifthLess()
		{
			// A merchant carries 100 wood on this world.
			new GameEngine().LocalWorldData.traderCarryingLevels[6] = 100;
			StockExchangePanel.StockExchangeInfo exchange = new StockExchangePanel.StockExchangeInfo();
			SparseArray cached = new SparseArray();
			cached[5] = exchange;
			// Stock level 0 and 10000 give buy prices of 187 and 147. The asserted sell prices are
			// four fifths of these, rounded: 187 × 0.8 = 149.6 → 150 and 147 × 0.8 = 117.6 → 118.
			Assert.Equal(187, Trade("GetResourceBuyPriceExchange", 5, cached, GameResource.WOOD));
			Assert.Equal(150, Trade("GetResourceSellPriceExchange", 5, cached, GameResource.WOOD));
			exchange.woodLevel = 10000;
			Assert.Equal(147, Trade("GetResourceBuyPriceExchange", 5, cached, GameResource.WOOD));
			Assert.Equal(118, Trade("GetResourceSellPriceExchange", 5, cached, GameResource.WOOD));
			// Exchange 6 has no entry in the cached SparseArray, and gold is not bought here; both
			// cases return -1 rather than a price.
			Assert.Equal(-1, Trade("GetResourceSellPriceExchange", 6, cached, GameResource.WOOD));
			Assert.Equal(-1, Trade("GetResourceBuyPriceExchange", 5, cached, GameResource.GOLD));
		}

		[Fact]
		public void TradeReportNamesEveryGoodTheMerchantCanCarry()
		{
			int tradable = 0;
			foreach (GameResource resource in Enum.GetValues(typeof(GameResource)))
			{
				int building = Trade("GetBuildingFromResource", resource);
				// A negative building marks a resource no merchant carries; only the others go
				// through the round trip and are counted.
				if (building < 0)
				{
					continue;
				}
				tradable++;
				// The building id travels in genericData1 and the amount in genericData2; the
				// parser must map the building back to the same resource it came from.
				GetReport_ReturnType data = Report(ReportTypes.REPORT_TYPE_MARKET_TRADE_COMPLETE, building, 500);
				data.attackingVillage = 3;
				data.defendingVillage = 9;
				ParsedTradeReport parsed = (ParsedTradeReport)ParsedReportDataTypes.parse(data);
				Assert.Equal(resource, parsed.resource);
				Assert.Equal(new[] { 3, 9, 500 }, new[] { parsed.fromVillage, parsed.toVillage, parsed.amount });
			}
			Assert.Equal(24, tradable);
		}

		[Fact]
		public void QuestWheelAndResearchReportsReadTheirData()
		{
			// For a plain wheel spin, genericData1 is the reward type and genericData2 the amount,
			// which is formatted with a group separator (2500 → "2,500").
			Assert.Equal("2,500 Gold", Parse<ParsedQuestReport>(ReportTypes.REPORT_TYPE_WHEEL_SPIN, RewardTypes.GOLD, 2500).wheelText);
			Assert.Equal("Tier 3 Wheel Spin", Parse<ParsedQuestReport>(ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_FORAGE, 3, 0).wheelText);
			// A seasonal spin with data 0 reads as tier 1, the same as tier 1 itself, so the
			// parser does not just print the raw number.
			Assert.Equal("Tier 1 Wheel Spin", Parse<ParsedQuestReport>(ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_RAZE, 0, 0).wheelText);
			ParsedQuestReport quest = Parse<ParsedQuestReport>(ReportTypes.REPORT_TYPE_QUEST_SUCCESS, 14, 0);
			Assert.Equal(new object[] { 14, "Completed Quest" }, new object[] { quest.QuestID, quest.title });
			Research research = Parse<ParsedResearchReport>(ReportTypes.REPORT_TYPE_RESEARCH_COMPLETE, 34, 0).research;
			Assert.Equal(new[] { 34, 1 }, new[] { research.type, research.level });
			// An unknown report type parses to null rather than throwing.
			Assert.Null(Parse<ParsedReport>(-5, 0, 0));
		}

		[Fact]
		public void CardsInPlayChangeTradeTimesLoadsAndOnlyTheirOwnGoods()
		{
			CardData inPlay = new CardData();
			inPlay.cards = Array.ConvertAll(new[] { "CARDTYPE_SWIFT_MERCHANTS", "CARDTYPE_COMPLETE_CONTRACT", "CARDTYPE_HEAVY_LOADS", "CARDTYPE_WOODSMANSHIP" }, CardTypes.getCardTypeFromString);
			// Only the cards named in the array are in play; an empty CardData at the end of the
			// test leaves the factor at 1.0.
			Assert.Equal(0.75, CardTypes.cards_adjustTradeTimes(inPlay));
			Assert.Equal(300.0, CardTypes.cards_adjustTradeTimesCompleteContract(inPlay, 600));
			// The delivery adjustment returns 600 unchanged, so only the contract card halves its
			// time (600 → 300).
			Assert.Equal(600.0, CardTypes.cards_adjustTradeTimesCompleteDelivery(inPlay, 600));
			Assert.Equal(150, CardTypes.adjustTraderCarryLevels(inPlay, 100));
			// The same load of 10 doubles to 20 for the third argument 6 but stays 10 for 7, so a
			// goods card changes only its own kind of goods.
			Assert.Equal(20.0, CardTypes.adjustPayloadSize(inPlay, 10, 6));
			Assert.Equal(10.0, CardTypes.adjustPayloadSize(inPlay, 10, 7));
			Assert.Equal(1.0, CardTypes.cards_adjustTradeTimes(new CardData()));
		}

		[Fact]
		public void ResearchOpensBehindItsParentAndQueuesOnlyWithPremium()
		{
			ResearchData real = new ResearchData();
			real.research_points = 3;
			int blocker = -1;
			bool byEffect = false;
			// Step 2 is closed while step 0 is at level 0; blocker comes back naming step 0 as the
			// one in the way.
			Assert.False(real.isResearchStepOpen(2, 0, 5, 0, ref blocker, ref byEffect, false));
			Assert.Equal(0, blocker);
			Assert.Equal(0, ResearchData.getNumLevels(2, 1, null));

			real.QueueResearch(0);
			// With one research running, a player without premium cannot add more, while one with
			// premium can.
			Assert.False(real.canDoMoreResearch(false));
			Assert.True(real.canDoMoreResearch(true));
			real.QueueResearch(4);
			// Slot 0 holds the running research, slot 1 the queued one, and an empty slot reads
			// -1.
			Assert.Equal(new[] { 0, 4, -1 }, new[] { real.getResearchInSlot(0), real.getResearchInSlot(1), real.getResearchInSlot(2) });

			// The research screen offers the steps after what is running and queued.
			ResearchData projected = real.copyAndAdd(real.researchingType, false);
			foreach (int type in real.research_queueEntries)
			{
				projected = projected.copyAndAdd(type, true);
			}
			Assert.True(projected.isResearchStepOpen(2, projected.research[2], 5, 0, ref blocker, ref byEffect, false));
			// The projection shows 2 points while the real data keeps its 3 and its level-0
			// research[0], so copyAndAdd changes a copy rather than the original.
			Assert.Equal(2, projected.research_points);
			Assert.Equal(0, real.research[0]);

			foreach (int type in new[] { 1, 5, 6, 8 })
			{
				real.QueueResearch(type);
			}
			// Before these four were queued, slot 2 was still empty; after them, even a premium
			// player can add no more.
			Assert.False(real.canDoMoreResearch(true));
		}

		[Fact]
		public void MailLinksTravelInTheBodyAndBlockedSendersAreRemembered()
		{
			MailManager mail = new MailManager();
			MailLink parish = new MailLink { linkType = MailManager.VILLAGE, objectID = 12, objectName = "Oak: Hollow" };
			mail.CurrentDraft.ToggleTarget(parish);
			mail.CurrentDraft.ToggleTarget(new MailLink { linkType = MailManager.USER, objectName = "Tom" });
			// Toggling the same user a second time removes it, so only the village link is left
			// when the attachments are written.
			mail.CurrentDraft.ToggleTarget(new MailLink { linkType = MailManager.USER, objectName = "Tom" });
			string body = "Meet at dawn" + mail.generateAttachmentsString(mail.CurrentDraft.GetTargets());

			MailLink link = Assert.Single(mail.parseAttachmentString(body));
			// A link added as a village comes back typed as a region, and a name holding ": "
			// survives the round trip.
			Assert.Equal(new object[] { MailLink.LINKTYPE_Region, 12, "Oak: Hollow" }, new object[] { link.linkType, link.objectID, link.objectName });
			Assert.Equal("Meet at dawn", mail.getBodyTextFromString(body));
			// Text that merely looks like an attachment list yields no links.
			Assert.Empty(mail.parseAttachmentString("a: 1: b"));

			// The blocked list lives in PlayerPrefs, which other tests share, so the old value is
			// restored and saved in the finally block.
			string before = PlayerPrefs.GetString("MYSETTINGS_BlockedUsers");
			try
			{
				mail.updateBlockedList(new List<string> { "Spammer", "Troll" });
				MailManager nextVisit = new MailManager();
				// A second manager loading from PlayerPrefs shows the list was saved, not just
				// held in memory.
				nextVisit.loadBlockedList();
				Assert.True(nextVisit.IsBlocked("Troll"));
				Assert.False(nextVisit.IsBlocked("Tom"));
			}
			finally
			{
				PlayerPrefs.SetString("MYSETTINGS_BlockedUsers", before);
				PlayerPrefs.Save();
			}
		}

		[Fact]
		public void QuestRewardsAreWordedFromTheirTypes()
		{
			// Each reward's explanation is built from its resource type and amount.
			Assert.Equal(new[] { "300 Wood", "100 Stone" }, Quests.getQuestRewards(Quests.TUTORIAL_BUILD_WOODCUTTER, true, GameEngine.NFI).ConvertAll(r => r.explanation).ToArray());
			Assert.Equal("Card : Woodsmanship", Quests.getQuestRewards(Quests.TUTORIAL_RANK_SCREEN_PROMOTE, true, GameEngine.NFI)[0].explanation);
			Assert.Equal("2 Day Premium Token", Quests.getQuestRewards(Quests.TUTORIAL_CARD_POINTS, true, GameEngine.NFI)[0].explanation);
			// NO_QUEST gives an empty list, not null.
			Assert.Empty(Quests.getQuestRewards(Quests.NO_QUEST, true, GameEngine.NFI));
		}

		[Fact]
		public void PremiumTokensMakeTheAccountPremiumForTheirDaysCountedOnFromTimeLeft()
		{
			// Binding port 0 lets the OS choose a free port; the probe is stopped at once so
			// HttpListener can take that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpListener server = new HttpListener();
			server.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.Start();
			List<string> requests = new List<string>();
			// The cards server: every call succeeds.
			new Thread(() =>
			{
				try
				{
					// Loops until server.Stop in the finally block makes GetContext throw; the
					// empty catch ends the thread quietly.
					while (true)
					{
						HttpListenerContext context = server.GetContext();
						// Each request body is kept so the test can check which XML-RPC method was
						// called.
						requests.Add(new System.IO.StreamReader(context.Request.InputStream).ReadToEnd());
						byte[] reply = Encoding.UTF8.GetBytes("<methodResponse><params><param><value><struct><member><name>successcode</name><value><int>1</int></value></member></struct></value></param></params></methodResponse>");
						context.Response.OutputStream.Write(reply, 0, reply.Length);
						context.Response.Close();
					}
				}
				catch (Exception)
				{
				}
			}) { IsBackground = true }.Start();
			// The profile URLs and RPC component are static, so they are saved here and put back
			// in the finally block for the tests that follow.
			string[] urls = { URLs.ProfileProtocol, URLs.ProfileServerAddressCards, URLs.ProfileServerPort };
			XMLRPCComponent xmlrpc = RPCGlobals.XMLRPC;
			try
			{
				EngineLoop.Reset();
				URLs.ProfileProtocol = "http";
				URLs.ProfileServerAddressCards = "127.0.0.1";
				URLs.ProfileServerPort = port.ToString();
				// A fresh XMLRPC component sends the calls to the local listener; its replies are
				// taken up as frames run.
				RPCGlobals.XMLRPC = new GameObject("RPC").AddComponent<XMLRPCComponent>();
				GameEngine engine = new GameEngine();
				engine.cardsManager = new CardsManager();
				PremiumTokenManager tokens = engine.premiumTokenManager = new PremiumTokenManager();
				foreach (int type in new[] { (int)PremiumCards.ValidTypes.VT_2_6, (int)PremiumCards.ValidTypes.VT_7_10 })
				{
					tokens.AddToken(new CardTypes.PremiumToken { UserPremiumTokenID = type, Type = type });
					bool answered = false;
					tokens.PlayToken(tokens.getUserTokenOfType(type), (sender, response) => answered = true);
					// Frames are pumped for up to 20 seconds, because the callback only fires once
					// a frame processes the listener's reply.
					for (DateTime giveUp = DateTime.Now.AddSeconds(20); !answered && DateTime.Now < giveUp; Thread.Sleep(5))
					{
						EngineLoop.RunFrame();
					}
					Assert.True(answered);
					Assert.True(tokens.PremiumInPlay);
					Assert.Equal(type, engine.cardsManager.UserCardData.premiumCard);
					// Playing a token removes it from the player's stock.
					Assert.Equal(0, tokens.countPremiumTokensOfType(type));
				}
				// The asserted expiry lies within 0.1 hours below 9 × 24 = 216 hours. The second
				// token's days are therefore added to the time left on the first, not counted from
				// now on their own.
				Assert.InRange(tokens.ExpiryTimeSpan.TotalHours, 9 * 24 - 0.1, 9 * 24);
				Assert.Contains("<methodName>playpremiumtoken</methodName>", requests[0]);
			}
			finally
			{
				server.Stop();
				URLs.ProfileProtocol = urls[0];
				URLs.ProfileServerAddressCards = urls[1];
				URLs.ProfileServerPort = urls[2];
				RPCGlobals.XMLRPC = xmlrpc;
			}
		}
	}
}
