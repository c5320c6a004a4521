/*
 * Plays a card-reveal animation. A card back squashes to nothing vertically, then the given card
 * face is added and slides up into place, and finally a coloured glow and a rarity label appear
 * according to the card's grade. Progress is a state machine advanced only by ease completion
 * callbacks: flip, then an optional lift for grades of 262144 and up, then flipCard, switchToCard
 * and finish. For those high grades, finish continues into a flash, a fade and a gleam. The update
 * override pulses the glow once DONE is reached, and callers start the whole sequence with flip
 * and can poll FlipStarted and FlipComplete.
 */
using System;
using Kingdoms;
using CommonTypes;
using System.Drawing;
using AssetLoading;

namespace Kingdoms
{
    class CardRevealEffect : CustomSelfDrawPanel.CSDControl
    {
        /// <summary>
        /// Stages of the reveal. Each stage is entered only from flip or an ease callback and never
        /// goes backwards, so one instance reveals one card.
        /// </summary>
        enum CardRevealState
        {
            HIDDEN,
            HIDINGBACK,
            REVEALINGCARD,
            DONE
        }

        /// <summary>
        /// Card back image. Both squash eases act on it, and it is hidden once the face is shown.
        /// </summary>
        private CustomSelfDrawPanel.CSDImage m_image = new CustomSelfDrawPanel.CSDImage();
        /// <summary>
        /// Glow behind the card. It starts hidden with a Transparent tint, and its colour is later
        /// copied onto the flash and the gleam.
        /// </summary>
        private CustomSelfDrawPanel.CSDImage m_cardGlow = new CustomSelfDrawPanel.CSDImage();
        private CustomSelfDrawPanel.CSDImage m_cardFlash = new CustomSelfDrawPanel.CSDImage();
        /// <summary>
        /// Face to reveal, supplied by flip. It becomes a child control only in switchToCard.
        /// </summary>
        private UICard m_card;
        private CustomSelfDrawPanel.CSDButton m_rarity = new CustomSelfDrawPanel.CSDButton();

        private CardRevealState state = CardRevealState.HIDDEN;
        private float flipTimer = 0;
        private float flipDuration = 0.2f;
        private float delayDuration = 0;
        /// <summary>
        /// Cleared by hideRarityText and read in finish, so it only has an effect if it is cleared
        /// before the reveal completes.
        /// </summary>
        private bool m_showRarityText = true;
        
        public CardRevealEffect()
        {
            m_cardGlow.Image = (UnityImage)GFXLibrary.TouchCardGlow;
            m_cardGlow.Size = new Size(220 * InterfaceMgr.UIScale, 300 * InterfaceMgr.UIScale);
            m_cardGlow.Colorise = Color.Transparent;
            m_cardGlow.Visible = false;
            this.addControl(m_cardGlow);

            m_image.Image = (UnityImage)GFXLibrary.CardBackBig;
            m_image.Size = new Size(201 * InterfaceMgr.UIScale, 278 * InterfaceMgr.UIScale);
            // The control takes the back's size, so layout around it uses the card-back footprint
            // rather than the larger glow.
            this.Size = m_image.Size;
            this.addControl(m_image);

            // Centres the glow on the back, which is why it runs after both are sized. With
            // UIScale 1 the 220x300 glow starts at (100-110, 139-150) = (-10, -11), overhanging
            // every side.
            m_cardGlow.Position = new Point(m_image.Width / 2 - m_cardGlow.Width / 2, m_image.Height / 2 - m_cardGlow.Height / 2);


            m_rarity.SetAsWideResourceCircle( InterfaceMgr.CardArtSize.Width, GFXLibrary.TouchRewardStar);
            m_rarity.Text.Text = "";
            // Starts 20*UIScale lower than its final spot above the card, and showRarityText later
            // eases it up by that amount.
            m_rarity.Position = new Point(m_image.Width / 2 - m_rarity.Width / 2, -m_rarity.Height - InterfaceMgr.padding + 20 * InterfaceMgr.UIScale);
            m_rarity.Visible = false;
            this.addControl(m_rarity);

        }

        /// <summary>
        /// True from the first accepted flip call onward, including while the animation is still
        /// running.
        /// </summary>
        public bool FlipStarted
        {
            get{ return state != CardRevealState.HIDDEN; }
        }
        /// <summary>
        /// True once the state has reached DONE.
        /// </summary>
        public bool FlipComplete
        {
            get { return state == CardRevealState.DONE; }
        }

        public void hideRarityText()
        {
            m_showRarityText = false;
        }
        public void flip(UICard cardToReveal, float delay)
        {
            // Only the first call is honoured. Repeat calls made while animating or after DONE are
            // ignored, along with their card and delay.
            if(state != CardRevealState.HIDDEN)
                return;

            m_card = cardToReveal;
        
            state = CardRevealState.HIDINGBACK;
            // For grades at or above 262144, the back first shrinks by the minimum button height
            // over 0.5s after the delay, and the squash then follows with no extra delay. Lower
            // grades squash straight after the delay.
            if(m_card.Definition.cardGrade >= 262144)
            {
                EaseController move = new EaseSizeBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.5f, new Size(0, -InterfaceMgr.minButtonSize.Height));
                move.AddDelay(delay);
                move.onComplete = onSpecialMoveFinish;
                m_image.SetEasingController(move);
            }
            else
                flipCard(delay);
        }

        private void onSpecialMoveFinish()
        {
            flipCard(0);
        }
        private void flipCard(float delay)
        {
            m_image.Scale = 1;
            // The delta is the back's current height, so after the lift the squash removes only
            // what remains. Because EaseSizeBy keeps the control centred, the back collapses onto
            // its middle line.
            EaseController move = new EaseSizeBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.IN, EaseController.EaseLoop.NONE, 0.25f, new Size(0, -m_image.Height));
            move.AddDelay(delay);
            move.onComplete = switchToCard;
            m_image.SetEasingController(move);
        }

        private void switchToCard()
        {
            GameEngine.Instance.AudioEngine.playInterfaceSound("FreeCardsPanel_reveal_card");
            state = CardRevealState.REVEALINGCARD;
            m_image.Visible = false;
            // The face starts a quarter of its height low, and the move ease raises it by the same
            // amount so it ends at Y 0. For example, a 400-high face starts at 100 and moves up
            // 100.
            m_card.Y = m_card.Height / 4;
            this.addControl(m_card);

            EaseController move = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.25f, new Point(0, -m_card.Height / 4));
            move.onComplete = finish;
            m_card.SetEasingController(move);

            // The face is shown at its full art width while the move ease raises it.
            m_card.Width = InterfaceMgr.CardArtSize.Width;
        }

        private void finish()
        {
            // The glow is coloured here, before the flash below copies the glow's colour, so this
            // call must stay first.
            showRarityGlow(m_card.Definition.cardGrade);
            if(m_showRarityText)
            {
                showRarityText(m_card.Definition.cardGrade);
            }
            // Setting DONE here both makes FlipComplete true and lets the update override start
            // pulsing the glow.
            state = CardRevealState.DONE;

            // High grades get a flash band whose height grows by four times its 150*UIScale,
            // reaching five times, over 0.4s. hideFlash and then showGleam follow, so
            // playRevealSound is reached only on this path.
            if(m_card.Definition.cardGrade >= 262144)
            {
                m_cardFlash.Image = (UnityImage)GFXLibrary.TouchCardFlash;
                m_cardFlash.Size = new Size(220 * InterfaceMgr.UIScale, 150 * InterfaceMgr.UIScale);
                m_cardFlash.Position = new Point(-InterfaceMgr.padding, 75 * InterfaceMgr.UIScale);
                addControl(m_cardFlash);

                EaseController move = new EaseSizeBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.4f, new Size(0, m_cardFlash.Height * 4));
                m_cardFlash.SetColor(m_cardGlow.GetColor());
                move.onComplete = hideFlash;
                m_cardFlash.SetEasingController(move);
                GameEngine.Instance.AudioEngine.playInterfaceSound("rare_card_ios_1");

            }
        }


        private void hideFlash()
        {
            Color c = m_cardFlash.GetColor();
            // Keeps the flash's RGB and fades only its alpha to 0 over 0.25s.
            Color endColor = Color.FromArgb(0, c.R, c.G, c.B);
            EaseController fade = new EaseColorTo(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.IN, EaseController.EaseLoop.NONE, 0.25f, endColor);
            fade.onComplete = showGleam;
            m_cardFlash.SetEasingController(fade);
        }

        private void showGleam()
        {
            playRevealSound(m_card.Definition.cardGrade);
            m_cardFlash.Visible = false;
            m_card.Gleam.SetColor(m_cardGlow.GetColor());
            m_card.Gleam.doGleam();
        }

        public override void unityOverridableUpdate(Point parentLocation)
        {
            base.unityOverridableUpdate(parentLocation);
            if(state == CardRevealState.DONE)
            {
                if(m_card.Definition.cardGrade >= 262144)
                {
                    
                    // Taking t*π modulo π keeps the angle in [0, π), so the sine runs 0 to 1 and
                    // back once per second and the alpha stays between 0.5 and 1. At t = 10.5 the
                    // angle is π/2 and the alpha is 1; at t = 11 the alpha is 0.5.
                    float f = (float)UnityEngine.Mathf.Sin(UnityEngine.Time.timeSinceLevelLoad * 3.1415926535897931f % 3.1415926535897931f);
                    float glow = 0.5f + f / 2.0f;
                    m_cardGlow.Alpha = glow;
                }
            }
        }

        private void showRarityText(int cardGrade)
        {
            switch(cardGrade)
            {
                case 262144: // gold
                    m_rarity.Text.Text = CommonTypes.SK.Text("Achievements_Gold", "Gold");
                    m_rarity.SetWideResouceCircleTextColor(global::ARGBColors.Gold);
                break;
                case 524288: // Diamond
                    m_rarity.Text.Text = CommonTypes.SK.Text("Achievements_Diamond", "Diamond");
                    m_rarity.SetWideResouceCircleTextColor(Color.Aqua);
                break;
                case 1048576: // Double Diamond
                    m_rarity.Text.Text = CommonTypes.SK.Text("Achievements_Diamond2", "Double Diamond");
                    m_rarity.SetWideResouceCircleTextColor(Color.Aqua);
                break;
                case 2097152: // Triple Diamond
                    m_rarity.Text.Text = CommonTypes.SK.Text("Achievements_Diamond3", "Triple Diamond");
                    m_rarity.SetWideResouceCircleTextColor(Color.Aqua);
                break;
                case 4194304: // Sapphire
                    m_rarity.Text.Text = CommonTypes.SK.Text("Achievements_Sapphire", "Sapphire");
                    m_rarity.SetWideResouceCircleTextColor(Color.FromArgb(69, 114, 210));
                break;
                // Any grade not listed, including every grade below 262144, is labelled Silver in
                // the light text colour.
                default:
                    m_rarity.Text.Text = CommonTypes.SK.Text("Achievements_Silver", "Silver");
                    m_rarity.SetWideResouceCircleTextColor(AssetLoader.styleManager.LightTextColor());
                break;
            }

            m_rarity.Visible = true;
            // Rises by 20*UIScale, undoing the offset given in the constructor.
            EaseController move = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.INOUT, EaseController.EaseLoop.NONE, 0.25f, new Point(0,-20 * InterfaceMgr.UIScale));
            m_rarity.SetEasingController(move);
        }
        private void showRarityGlow(int cardGrade)
        {
            // The glow is made visible for every grade, but grades without a tint case keep the
            // Transparent tint from the constructor, so only the listed high grades visibly glow.
            m_cardGlow.Visible = true;
            switch(cardGrade)
            {
                case 262144: // gold
                    m_cardGlow.Colorise = global::ARGBColors.Gold;
                break;
                case 524288: // Diamond
                    m_cardGlow.Colorise = Color.Aqua;
                break;
                case 1048576: // Double Diamond
                    m_cardGlow.Colorise = Color.Aqua;
                break;
                case 2097152: //Triple Diamond
                    m_cardGlow.Colorise = Color.Aqua;
                break;
                case 4194304: // Sapphire
                    m_cardGlow.Colorise = global::ARGBColors.Blue;
                break;
                case 65536:
                case 131072:
                break;
            }
        }
        public void playRevealSound(int cardGrade)
        {
            // An empty name means no sound is played. Grades 65536 and 131072, and any unlisted
            // grade, stay silent.
            string sound = string.Empty;
            switch(cardGrade)
            {
                case 131072:
                break;
                case 262144:
                    sound = "rare_card_ios_5";
                break;
                case 524288:
                    sound = "rare_card_ios_4";
                break;
                case 1048576:
                    sound = "rare_card_ios_3";
                break;
                case 2097152:
                    sound = "rare_card_ios_2";
                break;
                case 4194304:
                    sound = "WorldMap_unknown_resource_stash_clicked";
                break;
                case 65536:
                break;
            }

            if(sound != string.Empty)
            {
                GameEngine.Instance.AudioEngine.playInterfaceSound(sound);
            }
        }
    }
}
