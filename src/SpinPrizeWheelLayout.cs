/*
 * Builds and runs a prize wheel screen for one wheel type: a square wheel on the left with reward
 * icons and amount labels around its rim, and a right-hand column with a title bar, a reward
 * readout and a spin button. The constructor lays out the controls first and then shuffles and
 * draws the rewards, because drawing them needs the wheel's size. Pressing spin takes a ticket,
 * asks the remote service for a result and turns the arrow at a constant speed. The callback finds
 * the matching slot, credits the reward locally and sets a travel distance. The per-frame update
 * then slows the arrow until it rests inside that slot, shows the reward and unlocks the buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

/// <summary>
/// A CSDControl in which the order of the rewards list is the wheel's slot order: slot i covers the
/// angles from i * rewardSlotAngle up to the next slot. Drawing, the lookup of the server result
/// and the arrow's stopping point all rely on this mapping.
/// </summary>
public class SpinPrizeWheelLayout : CSDControl
{
    /// <summary>
    /// Shared by every instance; it drives the shuffle, the landing offset inside a slot and the
    /// number of extra full turns.
    /// </summary>
    private static System.Random random = new System.Random();
    /// <summary>
    /// Wheel type passed to the ticket, reward-list and spin-request calls; getWheelTitle gives 0
    /// to 4 tier titles and any other value the quest title.
    /// </summary>
    private int m_wheelType;
    /// <summary>
    /// Card value from the server's spin result, passed to addProfileCard for card rewards;
    /// giveReward skips the card when it is negative. startWheel resets it to 0.
    /// </summary>
    private int m_cardAdded = 0; 
    /// <summary>
    /// Index into the shuffled rewards of the slot that matched the server result; it stays 0 when
    /// nothing matches, because startWheel resets it.
    /// </summary>
    private int m_storedRewardSlot = 0;
    /// <summary>
    /// Reward returned by the server for the current spin; null from startWheel until a successful
    /// callback, then read by giveReward, displayReward and the colour choice when the wheel stops.
    /// </summary>
    private WheelReward m_storedReward = null;

    private CSDImage prizeWheelImage = new CSDImage();
    private CSDImage arrowImage = new CSDImage();
    /// <summary>
    /// Motion-blur overlay that follows the arrow's angle; startWheel shows it, and the update
    /// swaps its image at 60% of the travel and hides it at 80%.
    /// </summary>
    private CSDImage arrowBlur = new CSDImage();
    /// <summary>
    /// Spin count drawn on the arrow; it is given the negative of the arrow's angle each frame so
    /// its own orientation stays fixed while the arrow turns.
    /// </summary>
    private CSDLabel arrowLabel = CSDLabel.LabelText();
    /// <summary>
    /// Gold-tinted overlay the size of the wheel, turned in whole-slot steps to mark the slot under
    /// the arrow; hidden until the first spin.
    /// </summary>
    private CSDImage highlightedNode = new CSDImage();
    private List<WheelReward> rewards;
    /// <summary>
    /// Degrees per slot, from integer division of 360 by the reward count, so it always holds a
    /// whole number.
    /// </summary>
    private float rewardSlotAngle;
    /// <summary>
    /// Degrees the arrow has turned since the server replied; divided by targetRotation to give
    /// spin progress from 0 to 1.
    /// </summary>
    private float currentRotation;
    /// <summary>
    /// Total degrees the arrow must turn after the reply to land inside the stored slot, extra full
    /// turns included.
    /// </summary>
    private float targetRotation;

    /// <summary>
    /// isSpinning gates all animation in the update. While isWaitingForReward is also true the
    /// arrow turns at a constant speed; once the callback clears it, the arrow slows towards
    /// targetRotation.
    /// </summary>
    private bool isSpinning = false;
    private bool isWaitingForReward = false;

    private CSDLabel rewardLabel = CSDLabel.ButtonText();
    private CSDImage rewardImage = new CSDImage();
    private CSDLabel spinsRemainingLabel = CSDLabel.ButtonText();

    private CSDButton closeButton;
    private CSDButton changeWheelButton;
    /// <summary>
    /// Rounded panel that acts as the spin button; its click runs startWheel, and it is dimmed to
    /// 0.3 alpha whenever it is disabled.
    /// </summary>
    private CSDExtendingPanel spinButton = new CSDExtendingPanel();

    /// <summary>
    /// initialiseLayout must run before initialiseRewards, which reads the wheel image's width to
    /// size and place the reward icons and labels.
    /// </summary>
    public SpinPrizeWheelLayout(int wheelType) : base()
    {
        m_wheelType = wheelType;
        initialiseLayout();
        initialiseRewards();
    }

    /// <summary>
    /// Sizes the layout to 800 by 425 times the UI scale and builds every control. The spin count
    /// is read once here; updateNumberOfSpins refreshes it later.
    /// </summary>
    private void initialiseLayout()
    {
        Size = new System.Drawing.Size(800, 425) * InterfaceMgr.UIScale;

        // Ticket count for this wheel; it sets the arrow number, the spins text and whether the
        // spin button starts enabled.
        int numberOfSpinsRemaining = GameEngine.Instance.World.getTickets(m_wheelType);

        //Initialise the prize wheel image.
        prizeWheelImage.Image = GFXLibrary.PrizeWheel_Wheel;
        // The wheel is a square as tall as the layout minus padding top and bottom, placed at the
        // padding corner.
        prizeWheelImage.Size = new Size((Height - InterfaceMgr.padding * 2), (Height - InterfaceMgr.padding * 2));
        prizeWheelImage.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
        addControl(prizeWheelImage, -1);

        highlightedNode.Image = GFXLibrary.PrizeWheel_HighlightNode;
        highlightedNode.Size = prizeWheelImage.Size;
        highlightedNode.SetColor(Color.FromArgb(150, ARGBColors.Gold));
        highlightedNode.Visible = false;
        // Highlight, arrow and blur are children of the wheel with the wheel's own size, so each
        // overlays the whole wheel and can be turned just by setting Rotate.
        prizeWheelImage.addControl(highlightedNode, -1);

        arrowImage.Image = GFXLibrary.PrizeWheel_Arrow;
        arrowImage.Size = prizeWheelImage.Size;
        prizeWheelImage.addControl(arrowImage, -1);

        arrowBlur.Image = GFXLibrary.PrizeWheel_ArrowBlur2;
        arrowBlur.Size = prizeWheelImage.Size;
        arrowBlur.Visible = false;
        prizeWheelImage.addControl(arrowBlur, -1);

        arrowLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
        arrowLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Regular);
        arrowLabel.SetColor(AssetLoader.styleManager.DarkTextColor());
        arrowLabel.Text = numberOfSpinsRemaining.ToString();
        arrowLabel.Size = prizeWheelImage.Size;
        arrowImage.addControl(arrowLabel, -1);

        CSDExtendingPanel topBar = new CSDExtendingPanel();
        // The right-hand column takes the width left after the wheel and a double-padding gap. It
        // stacks the title bar, reward panel and spin button at 15%, 55% and 30% of the height,
        // which together fill it exactly.
        topBar.Size = new Size(Width - prizeWheelImage.Rectangle.Right - InterfaceMgr.padding * 2, (int)(Height * 0.15f));
        topBar.CreateRounded();
        topBar.SetColor(AssetLoader.styleManager.ButtonNormalColor());
        topBar.Position = new Point(prizeWheelImage.Rectangle.Right + InterfaceMgr.padding * 2, 0);
        addControl(topBar, -1);

        CSDLabel headerText = CSDLabel.HeaderText();
        headerText.Alignment = CSD_Text_Alignment.CENTER_CENTER;
        headerText.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
        headerText.SetColor(AssetLoader.styleManager.LightTextColor());
        headerText.Text = getWheelTitle(m_wheelType);
        headerText.Size = topBar.Size;
        topBar.addControl(headerText, -1);

        CSDExtendingPanel rewardPanel = new CSDExtendingPanel();
        rewardPanel.Size = new Size(Width - prizeWheelImage.Rectangle.Right - InterfaceMgr.padding * 2, (int)(Height * 0.55f));
        rewardPanel.CreateRounded();
        rewardPanel.SetColor(AssetLoader.styleManager.ButtonNormalColor());
        rewardPanel.Position = new Point(prizeWheelImage.Rectangle.Right + InterfaceMgr.padding * 2, topBar.Rectangle.Bottom);
        addControl(rewardPanel, -1);

        rewardImage.Size = InterfaceMgr.minButtonSize;
        rewardImage.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
        rewardImage.Visible = false;
        rewardPanel.addControl(rewardImage, -1);

        rewardLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;

        rewardLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
        rewardLabel.SetColor(AssetLoader.styleManager.LightTextColor());
        // Reward text takes the top two thirds of the panel and the spin count the bottom third,
        // placed directly under it.
        rewardLabel.Size = new Size(rewardPanel.Width - InterfaceMgr.padding, (int)(rewardPanel.Height * 0.67f));
        rewardPanel.addControl(rewardLabel, -1);

        spinsRemainingLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
        spinsRemainingLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
        spinsRemainingLabel.SetColor(AssetLoader.styleManager.LightTextColor());

        if (numberOfSpinsRemaining > 0)
        {
            spinsRemainingLabel.Text = SK.Text("TOUCH_Z_SpinsRemaining", "Spins remaining") + ": " + numberOfSpinsRemaining;
        }
        else
        {
            spinsRemainingLabel.Text = SK.Text("WheelPanel_nospin_help", "You have no spins available");
        }

        spinsRemainingLabel.Size = new Size(rewardPanel.Width - InterfaceMgr.padding, (int)(rewardPanel.Height * 0.33f));
        spinsRemainingLabel.Position = new Point((rewardPanel.Width / 2) - (spinsRemainingLabel.Width / 2), rewardLabel.Rectangle.Bottom);
        rewardPanel.addControl(spinsRemainingLabel, -1);

        spinButton.Size = new Size(Width - prizeWheelImage.Rectangle.Right - InterfaceMgr.padding * 2, (int)(Height * 0.3f));
        spinButton.CreateRounded();
        spinButton.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
        spinButton.Position = new Point(prizeWheelImage.Rectangle.Right + InterfaceMgr.padding * 2, rewardPanel.Rectangle.Bottom);
        spinButton.animationType = ButtonAnimationTypes.EASE;
        spinButton.setClickDelegate(startWheel);
        addControl(spinButton, -1);

        CSDImage spinIcon = new CSDImage();
        spinIcon.Image = GFXLibrary.TouchSpinWheel;
        spinIcon.Size = new Size(spinButton.Height - InterfaceMgr.padding * 2, spinButton.Height - InterfaceMgr.padding * 2);
        spinIcon.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
        spinButton.addControl(spinIcon, -1);

        CSDLabel spinText = CSDLabel.HeaderText();
        spinText.Alignment = CSD_Text_Alignment.CENTER_CENTER;
        spinText.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
        spinText.SetColor(AssetLoader.styleManager.LightTextColor());
        spinText.Text = SK.Text("Wheel_Spin", "Spin");
        spinText.Size = new Size(spinButton.Width - spinIcon.Rectangle.Right - InterfaceMgr.padding, spinButton.Height);
        spinText.Position = new Point(spinIcon.Rectangle.Right, 0);
        spinButton.addControl(spinText, -1);

        // Without tickets the button can't be pressed; stopWheel applies the same rule after each
        // spin.
        if (numberOfSpinsRemaining > 0)
        {
            spinButton.Enabled = true;
            spinButton.Alpha = 1.0f;
        }
        else
        {
            spinButton.Enabled = false;
            spinButton.Alpha = 0.3f;
        }

        closeButton = CSDButton.StandardButton(SK.Text("GENERIC_Close", "Close"));
        closeButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
        // Both bottom buttons sit at Height plus padding, below the layout's own rectangle, with
        // Change Wheel to the left of Close.
        closeButton.Position = new Point(Width - closeButton.Width, Height + InterfaceMgr.padding);
        closeButton.setClickDelegate(() =>
        {
            // Close leaves the menu through the touch interface; startWheel disables it until
            // stopWheel runs.
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        });
        addControl(closeButton, -1);

        changeWheelButton = CSDButton.StandardButton(SK.Text("TOUCH_Z_ChangeWheel", "Change Wheel"));
        changeWheelButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
        changeWheelButton.Position = new Point(closeButton.Rectangle.Left - changeWheelButton.Width - InterfaceMgr.padding,
            Height + InterfaceMgr.padding);
        changeWheelButton.setClickDelegate(() =>
        {
            // Change Wheel moves to another prize wheel screen state through a reversible state
            // change; it is locked during a spin like Close.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_PrizeWheel(-10));
        });
        addControl(changeWheelButton, -1);
    }

    /// <summary>
    /// Loads the reward list for the player's rank, this wheel type and the two world flags,
    /// shuffles it, then places an icon and an amount label at the centre angle of each slot.
    /// </summary>
    private void initialiseRewards()
    {
        rewards = Wheel.getRewardWheel(GameEngine.Instance.World.getRank(), m_wheelType, GameEngine.Instance.LocalWorldData.AIWorld, GameEngine.Instance.LocalWorldData.EUAIWorld);

        // Each position is swapped with a random index anywhere in the list, so the list is
        // reordered in place. The slot order on the wheel is this final order, and every later
        // lookup by index uses it.
        for (int i = 0; i < rewards.Count; i++)
        {
            //Randomise rewards without replacement
            int random_index = random.Next(rewards.Count);
            WheelReward temp = rewards[i];
            rewards[i] = rewards[random_index];
            rewards[random_index] = temp;
        }

        // Integer division: 8 rewards give 45 degrees per slot. An empty list makes this throw.
        rewardSlotAngle = 360 / rewards.Count;

        int radius = prizeWheelImage.Width / 2;
        // Arc length of one slot at the rim; with a radius of 200 and 45-degree slots it is about
        // 157 pixels. The label box is a quarter of the radius wide and one arc long, and it sits
        // 0.55 of the radius from the centre.
        int slotSize = (int)(2 * Mathf.PI * radius * (rewardSlotAngle / 360));
        Size sizeFromBtmMid = new Size(radius / 4, slotSize);

        float sizeFromCenter = radius * 0.55f;
        int slotCount = 0;

        foreach (WheelReward reward in rewards)
        {
            // Wheel-spin slots get no icon or label, but slotCount still advances so every later
            // slot keeps the angle of its list index.
            if (reward.rewardType == RewardTypes.TOKEN_WHEEL_SPIN)
            {
                //We don't need to draw an icon for a wheel spin.
                slotCount++;
                continue;
            }

            // Centre angle of the slot: with 45-degree slots, slot 0 is at 22.5 and slot 3 at
            // 157.5.
            float angleToDraw = rewardSlotAngle / 2 + (slotCount * rewardSlotAngle);

            //Resizes the icons down the wheel reward is too large.
            BaseImage rewardIcon = getRewardImage(reward);
            float largestDimension = Mathf.Max(rewardIcon.Width, rewardIcon.Height);
            // The icon's longer side is scaled to 0.675 of the arc. With a 157-pixel arc, a 200 by
            // 100 icon gets scale 0.53 and becomes 105 by 52, and sizeFromMid below is then 200 -
            // 35.1 = 164.9 for a radius of 200.
            float scale = (slotSize * 0.675f) / largestDimension;
            Size finalSize = new Size((int)(rewardIcon.Width * scale), (int)(rewardIcon.Height * scale));

            //Work out the distance from the center of the circle that the reward will be placed.
            //0.675f is used so that the icon falls slightly inside the slice.
            float sizeFromMid = radius - (finalSize.Height * 0.675f);
            // midX and midY put the icon's top-left where the icon would sit centred on the wheel;
            // the cosine and sine terms then move it sizeFromMid along the slot's centre angle.
            // Subtracting 90 degrees makes angle 0 point straight up in screen coordinates, where
            // y grows downwards.
            int midX = (prizeWheelImage.Width / 2) - finalSize.Width / 2;
            int midY = (prizeWheelImage.Height / 2) - finalSize.Height / 2;
            int iconX = (int)(midX + (sizeFromMid * Mathf.Cos((angleToDraw - 90) * (2 * Mathf.PI / 360))));
            int iconY = (int)(midY + (sizeFromMid * Mathf.Sin((angleToDraw - 90) * (2 * Mathf.PI / 360))));

            CSDImage rewardIconDisplay = new CSDImage();
            rewardIconDisplay.Image = getRewardImage(reward);
            rewardIconDisplay.Size = finalSize;
            rewardIconDisplay.Position = new Point(iconX, iconY);
            prizeWheelImage.addControl(rewardIconDisplay, -1);

            // Labels are centred on their own box size the same way, but pushed out by the fixed
            // sizeFromCenter instead of a distance based on the icon.
            midX = (prizeWheelImage.Width / 2) - sizeFromBtmMid.Width / 2;
            midY = (prizeWheelImage.Height / 2) - sizeFromBtmMid.Height / 2;

            // Mathf.Deg2Rad is the same degree-to-radian factor as the 2π/360 used for the icon.
            int labelX = (int)(midX + sizeFromCenter * Mathf.Cos((angleToDraw - 90) * Mathf.Deg2Rad));
            int labelY = (int)(midY + sizeFromCenter * Mathf.Sin((angleToDraw - 90) * Mathf.Deg2Rad));

            CSDLabel textLabel = CSDLabel.LabelText();
            textLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            textLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Regular);
            textLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            textLabel.Text = getRewardAmount(reward);
            textLabel.Size = sizeFromBtmMid;
            textLabel.FitTextOnRow();
            textLabel.Position = new Point(labelX, labelY);

            //Need to rotate the text labels on the top half of the circle 180 degrees so that they are
            //the correct orientation.
            if (slotCount < rewards.Count / 2)
            {
                // Slots whose index is below half the count take angleToDraw - 90 and the rest
                // angleToDraw + 90. The two rules are half a turn apart, so labels on the two
                // halves of the wheel face opposite ways. With 8 slots, slots 0 to 3 take the
                // first rule, and wheel-spin slots still count towards slotCount.
                textLabel.Rotate = angleToDraw - 90;
            }
            else
            {
                textLabel.Rotate = angleToDraw + 90;
            }

            prizeWheelImage.addControl(textLabel, -1);

            slotCount++;
        }
    }

    /// <summary>
    /// Runs every frame. Each step is scaled by Time.deltaTime, so 1440 means degrees per second,
    /// four full turns.
    /// </summary>
    public override void unityOverridableUpdate(Point parentLocation)
    {
        base.unityOverridableUpdate(parentLocation);

        if (isSpinning == true)
        {
            float increment;
            if (isWaitingForReward == false)
            {
                // Speed falls linearly from 1440 degrees per second at the start to 0 at the
                // target as progress goes from 0 to 1. At 60 frames per second the first step is
                // 24 degrees, and halfway through the speed is 720 degrees per second. Because
                // each step shrinks with the distance left, the arrow closes in on its landing
                // angle.
                increment = Mathf.Lerp(1440, 0, (currentRotation / targetRotation)) * Time.deltaTime;
                currentRotation += increment;

                // Blur stages by progress: the heavier blur image below 60%, the lighter one up to
                // 80%, then none.
                if (((currentRotation / targetRotation) < 0.6f))
                {
                    arrowBlur.Image = GFXLibrary.PrizeWheel_ArrowBlur2;
                    arrowBlur.Size = prizeWheelImage.Size;
                }
                else if ((currentRotation / targetRotation) < 0.8f)
                {
                    arrowBlur.Image = GFXLibrary.PrizeWheel_ArrowBlur1;
                    arrowBlur.Size = prizeWheelImage.Size;
                }
                else
                {
                    // Past 80% of the travel the blur is hidden, and it stays hidden until the
                    // next startWheel.
                    arrowBlur.Visible = false;
                }

                // The wheel stops only on a frame whose step is at most 0.02 degrees while the
                // arrow is inside the server's slot. At 60 frames per second that needs a speed of
                // 1.2 degrees per second, reached once more than 99.9% of the travel is done.
                if (increment <= 0.02f && m_storedRewardSlot == getPointedReward())
                {
                    // displayReward runs before stopWheel, and the highlight colour is set
                    // afterwards. The resting highlight therefore shows the cancel colour for a
                    // wheel-spin result and a translucent confirm colour for anything else.
                    displayReward();
                    stopWheel();

                    if(m_storedReward.rewardType == RewardTypes.TOKEN_WHEEL_SPIN)
                    {
                        highlightedNode.SetColor(AssetLoader.styleManager.ButtonCancelColor());
                    }
                    else
                    {
                        highlightedNode.SetColor(Color.FromArgb(175, AssetLoader.styleManager.ButtonConfirmColor()));
                    }
                }
            }
            else
            {
                // Before the reply there is no target yet, so the arrow turns at a steady 1440
                // degrees per second and currentRotation stays at its last value.
                increment = 1440 * Time.deltaTime;
            }

            // The highlight snaps to the start of the slot under the arrow in whole-slot steps.
            // The arrow's angle is kept in 0 to 360, and the blur copies it while the label takes
            // its negative.
            highlightedNode.Rotate = rewardSlotAngle * getPointedReward();
            arrowImage.Rotate = (arrowImage.Rotate + increment) % 360;
            arrowBlur.Rotate = arrowImage.Rotate;
            arrowLabel.Rotate = -arrowImage.Rotate;
        }
    }

    /// <summary>
    /// Starts a spin: clears the previous result, enters the waiting phase, locks the close,
    /// change-wheel and spin buttons, and sends the request. The callback is registered before the
    /// request so the reply reaches spinTheWheelCallback. One ticket is taken locally at once, and
    /// the failure path in the callback adds it back.
    /// </summary>
    private void startWheel()
    {
        m_storedReward = null;
        m_storedRewardSlot = 0;
        m_cardAdded = 0;
        isSpinning = true;
        isWaitingForReward = true;
        highlightedNode.SetColor(Color.FromArgb(150, ARGBColors.Gold));
        highlightedNode.Visible = true;

        arrowBlur.Image = GFXLibrary.PrizeWheel_ArrowBlur2;
        arrowBlur.Size = prizeWheelImage.Size;
        arrowBlur.Visible = true;

        closeButton.Enabled = false;
        changeWheelButton.Enabled = false;
        spinButton.Enabled = false;
        spinButton.Alpha = 0.3f;

        // The request sends -1 together with the wheel type; the result comes back only through
        // the registered callback.
        RemoteServices.Instance.set_SpinTheWheel_UserCallBack(spinTheWheelCallback);
        RemoteServices.Instance.SpinTheRoyalWheel(-1, m_wheelType);

        GameEngine.Instance.playInterfaceSound("Wheel_start");

        GameEngine.Instance.World.useTickets(m_wheelType, 1);

        updateNumberOfSpins();
        rewardImage.Visible = false;
        // Cleared so that a wheel-spin result, which displayReward only appends to, lands on an
        // empty label.
        rewardLabel.Text = String.Empty;
    }

    /// <summary>
    /// Ends the animation and unlocks the buttons. The spin button is enabled only if tickets
    /// remain, and that count includes tickets just won from a generic wheel-spin reward.
    /// </summary>
    private void stopWheel()
    {
        isSpinning = false;

        closeButton.Enabled = true;
        changeWheelButton.Enabled = true;
        
        int numberOfSpinsRemaining = GameEngine.Instance.World.getTickets(m_wheelType);

        if (numberOfSpinsRemaining > 0)
        {
            spinButton.Enabled = true;
            spinButton.Alpha = 1.0f;
        }
        else
        {
            spinButton.Enabled = false;
            spinButton.Alpha = 0.3f;
        }

        updateNumberOfSpins();
    }

    /// <summary>
    /// Handles the server's spin result. On success it stores the reward and card value, finds the
    /// slot, works out how far the arrow must still turn, enters the slowing phase and credits the
    /// reward at once. On failure or a null reward it shows an alert, returns the ticket taken in
    /// startWheel and stops the wheel.
    /// </summary>
    private void spinTheWheelCallback(SpinTheWheel_ReturnType returnData)
    {
        if (returnData.Success == true && returnData.reward != null)
        {
            m_storedReward = returnData.reward;
            m_cardAdded = returnData.cardAdded;

            //If we find a match between the server return and the one client side, then get the reward slot.
            for (int i = 0; i < rewards.Count; i++)
            {
                // Matching is on type and amount. The first matching slot wins, so duplicates
                // resolve to the lowest index, and with no match the slot stays at 0.
                if (m_storedReward.rewardType == rewards[i].rewardType && m_storedReward.rewardAmount == rewards[i].rewardAmount)
                {
                    m_storedRewardSlot = i;
                    break;
                }
            }

            // The landing angle is kept inside the middle third of the slot, away from both edges.
            // With 45-degree slots the limits are 15 and 30 and random.Next returns 15 to 29, so
            // slot 2 gives an absolute angle from 105 to 119.
            int lowerLimit = (int)(rewardSlotAngle / 3);
            int upperLimit = (int)(rewardSlotAngle - lowerLimit);
            targetRotation = m_storedRewardSlot * rewardSlotAngle + random.Next(lowerLimit, upperLimit);

            //Get the wheel to stop at the correct reward slot.
            if (targetRotation > arrowImage.Rotate)
            {
                // Turns the absolute angle into a forward distance from where the arrow is now.
                // With a target of 110 and the arrow at 50 the distance is 60; with the arrow at
                // 300 it is 60 + 110 = 170.
                targetRotation = (targetRotation - arrowImage.Rotate);
            }
            else
            {
                targetRotation = (360 - arrowImage.Rotate) + targetRotation;
            }

            // random.Next(3, 7) adds 3 to 6 extra full turns. With 4 turns the travel is 170 +
            // 1440 = 1610 degrees, and 300 + 1610 is 110 modulo 360, the chosen angle.
            int numberOfRotations = random.Next(3, 7);
            targetRotation += 360 * numberOfRotations;

            // Progress is reset to 0 before isWaitingForReward is cleared, so the next frame
            // starts slowing from full speed.
            currentRotation = 0;
            isWaitingForReward = false;

            //It's fairer on the player to give them their reward when they start spinning rather than when they reveal it.
            giveReward();
        }
        else
        {
            // This path sets no target, so the highlight stays on the slot it last marked until
            // the next spin.
            InterfaceMgr.Instance.showAlert("Something went wrong... Resetting Wheel...");
            GameEngine.Instance.World.addTickets(m_wheelType, 1);
            stopWheel();
        }
    }

    /// <summary>
    /// Shows the stored result in the reward panel. For anything but a wheel-spin result, the icon
    /// starts at zero size with an ease that sizes it by finalSize over 2.0, and the label gets a
    /// Reward heading in the confirm colour. A wheel-spin result gets the cancel colour instead. In
    /// both cases the text from Wheel.getRewardText is appended.
    /// </summary>
    private void displayReward()
    {
        if(m_storedReward.rewardType != RewardTypes.TOKEN_WHEEL_SPIN)
        {
            BaseImage rewardIcon = getRewardImage(m_storedReward);
            float largestDimension = Mathf.Max(rewardIcon.Width, rewardIcon.Height);
            // The icon's longer side is scaled to the minimum button width; with a width of 64, a
            // 200 by 100 icon becomes 64 by 32.
            float scale = (InterfaceMgr.minButtonSize.Width) / largestDimension;
            Size finalSize = new Size((int)(rewardIcon.Size.Width * scale), (int)(rewardIcon.Size.Height * scale));
            EaseController rewardImageSize = new EaseSizeBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUT,
                                                          EaseController.EaseLoop.NONE, 2.0f, finalSize);
            rewardImage.Image = rewardIcon;
            rewardImage.Size = new Size();
            // Half the final size plus padding on each axis, which is the centre of a finalSize
            // box placed at the padding corner.
            rewardImage.Position = new Point((finalSize.Width / 2) + InterfaceMgr.padding, (finalSize.Height / 2) + InterfaceMgr.padding);
            rewardImage.SetEasingController(rewardImageSize);
            rewardImage.Visible = true;
            rewardLabel.SetColor(AssetLoader.styleManager.ButtonConfirmColor());

            rewardLabel.Text = SK.Text("QUEST_Reward", "Reward") + ":\n";
        }
        else
        {
            rewardLabel.SetColor(AssetLoader.styleManager.ButtonCancelColor());
        }

        rewardLabel.Text += Wheel.getRewardText(m_storedReward.rewardType, m_storedReward.rewardAmount, GameEngine.NFI);
    }

    /// <summary>
    /// Refreshes the arrow number and the spins text from the current ticket total for this wheel;
    /// startWheel calls it after taking a ticket, and stopWheel calls it when a spin ends.
    /// </summary>
    private void updateNumberOfSpins()
    {
        int numberOfSpinsRemaining = GameEngine.Instance.World.getTickets(m_wheelType);
        arrowLabel.Text = numberOfSpinsRemaining.ToString();

        if (numberOfSpinsRemaining > 0)
        {
            spinsRemainingLabel.Text = SK.Text("TOUCH_Z_SpinsRemaining", "Spins remaining") + ": " + numberOfSpinsRemaining;
        }
        else
        {
            spinsRemainingLabel.Text = SK.Text("WheelPanel_nospin_help", "You have no spins available");
        }
    }

    /// <summary>
    /// Slot index under the arrow, found by truncating the arrow's angle divided by the slot angle;
    /// 110 degrees with 45-degree slots gives slot 2.
    /// </summary>
    private int getPointedReward()
    {
        return (int)(arrowImage.Rotate / rewardSlotAngle);
    }

    /// <summary>
    /// Maps wheel types 0 to 4 to tier titles; any other value, negatives included, gets the quest
    /// title.
    /// </summary>
    private string getWheelTitle(int wheelType)
    {
        switch (wheelType)
        {
            case 0:
                return SK.Text("REPORTS_SeasonalWheelSpins1", "Tier 1 Wheel Spin");
            case 1:
                return SK.Text("REPORTS_SeasonalWheelSpins2", "Tier 2 Wheel Spin");
            case 2:
                return SK.Text("REPORTS_SeasonalWheelSpins3", "Tier 3 Wheel Spin");
            case 3:
                return SK.Text("REPORTS_SeasonalWheelSpins4", "Tier 4 Wheel Spin");
            case 4:
                return SK.Text("REPORTS_SeasonalWheelSpins5", "Tier 5 Wheel Spin");
            default:
                return SK.Text("WheelSelectPanel_Quest", "Quest") + " " + SK.Text("TOUCH_Z_WheelSpin", "Wheel Spin");
        }
    }

    /// <summary>
    /// Text drawn on a slot. Card rewards and the listed spin tokens get an empty string and rely
    /// on the icon. Packs and the other spin tokens get "x" plus the amount, such as x3. Everything
    /// else is formatted with "N" and GameEngine.NFI, so grouping and decimals follow that format
    /// info.
    /// </summary>
    private string getRewardAmount(WheelReward reward)
    {
        int amount = reward.rewardAmount;
        bool showAmountAsNumber = true;
        bool showAmountWithX = false;

        if (reward != null)
        {
            switch (reward.rewardType)
            {
                case RewardTypes.TOKEN_GENERIC_WHEEL_SPIN:
                case RewardTypes.LIGHTNING_CARD:
                case RewardTypes.CURSED_CARD:
                case RewardTypes.CHANCE_CARD:
                case RewardTypes.CHEST_CARD:
                case RewardTypes.VOODOO_CARD:
                case RewardTypes.ROYAL_CARD:
                case RewardTypes.RAINBOWBOMB_CARD:
                case RewardTypes.PSIBLAST_CARD:
                case RewardTypes.STUN_CARD:
                case RewardTypes.TURNED_CARD:
                case RewardTypes.TOKEN_WHEEL_SPIN:
                case RewardTypes.ARTIFACT_CARD:
                case RewardTypes.SHIELDED_CARD:
                case RewardTypes.CRUMBLE_CARD:
                case RewardTypes.PLAGUE_CARD:
                case RewardTypes.CRYSTAL_CARD:
                case RewardTypes.RUBBERSTAMP_CARD:
                case RewardTypes.PENTAGRAM_CARD:
                case RewardTypes.BEESLAYEDIT_CARD:
                case RewardTypes.PETRIFICATION_CARD:
                case RewardTypes.MUD_CARD:
                case RewardTypes.LOSTKEY_CARD:
                case RewardTypes.RECIPROC_CARD:
                case RewardTypes.CASTLE_CARD:
                case RewardTypes.CHANCECHEST_CARD:
                case RewardTypes.POWDERKEG_CARD:
                case RewardTypes.BLOODSPLATTER_CARD:
                case RewardTypes.SAPPER_CARD:
                case RewardTypes.SIGNPOST_CARD:
                case RewardTypes.MINE_CARD:
                case RewardTypes.PHYLACTERY_CARD:
                case RewardTypes.AIRBURST_CARD:
                case RewardTypes.FORTRESS_CARD:
                case RewardTypes.OCTOPUSGARDEN_CARD:
                case RewardTypes.ROYALSIGNPOST_CARD:
                case RewardTypes.SUPPORT_CARD:
                case RewardTypes.SANDSTORM_CARD:
                case RewardTypes.GEMMINE_CARD:
                case RewardTypes.EXPLOSIVEGEMS_CARD:
                case RewardTypes.SCATTERINGSPIT_CARD:
                case RewardTypes.GEMCHEST_CARD:
                case RewardTypes.LUCKYEGG_CARD:
                    showAmountAsNumber = false;
                    break;
                case RewardTypes.STONE_CARD_PACK:
                case RewardTypes.TOKEN_VETERAN_WHEEL_SPIN:
                case RewardTypes.TOAD_CARD_PACK:
                case RewardTypes.TOKEN_ONLINE_KING_WHEEL_SPIN:
                case RewardTypes.TOKEN_LIFELONGKING_SPIN:
                case RewardTypes.CARD_PACK:
                case RewardTypes.ARTIFACT_PACK:
                case RewardTypes.SUPER_PACK:
                    showAmountWithX = true;
                    break;
            }
        }

        if (showAmountAsNumber == true)
        {
            if (showAmountWithX == true)
            {
                return "x" + amount;
            }
            else
            {
                return amount.ToString("N", GameEngine.NFI);
            }
        }
        else
        {
            return String.Empty;
        }
    }

    /// <summary>
    /// Picks a wheel icon by reward type. It returns null for TOKEN_WHEEL_SPIN, for a null reward
    /// and for any type without a case; initialiseRewards and displayReward skip TOKEN_WHEEL_SPIN
    /// before they use the result.
    /// </summary>
    private BaseImage getRewardImage(WheelReward reward)
    {
        if (reward != null)
        {
            switch (reward.rewardType)
            {
                case RewardTypes.TOAD_CARD:
                    return GFXLibrary.wheel_icons[1];
                case RewardTypes.RESEARCH_POINTS:
                    return GFXLibrary.wheel_icons[2];
                case RewardTypes.TOKEN_GENERIC_WHEEL_SPIN:
                    return GFXLibrary.wheel_icons[3];
                case RewardTypes.FAITH_POINTS:
                    return GFXLibrary.wheel_icons[4];
                case RewardTypes.GOLD:
                    return GFXLibrary.wheel_icons[5];
                case RewardTypes.TOAD_CARD_PACK:
                    return GFXLibrary.wheel_icons[6];
                case RewardTypes.TOKEN_ONLINE_KING_WHEEL_SPIN:
                    return GFXLibrary.wheel_icons[7];
                case RewardTypes.STONE_CARD_PACK:
                    return GFXLibrary.wheel_icons[8];
                case RewardTypes.TOKEN_VETERAN_WHEEL_SPIN:
                    return GFXLibrary.wheel_icons[9];
                case RewardTypes.ARTIFACT_PACK:
                    return GFXLibrary.wheel_icons[10];
                case RewardTypes.SUPER_PACK:
                    return GFXLibrary.wheel_icons[11];
                case RewardTypes.LIGHTNING_CARD:
                    return GFXLibrary.wheel_icons[26];
                case RewardTypes.CURSED_CARD:
                    return GFXLibrary.wheel_icons[17];
                case RewardTypes.CHANCE_CARD:
                    return GFXLibrary.wheel_icons[19];
                case RewardTypes.CHEST_CARD:
                    return GFXLibrary.wheel_icons[16];
                case RewardTypes.VOODOO_CARD:
                    return GFXLibrary.wheel_icons[20];
                case RewardTypes.ROYAL_CARD:
                    return GFXLibrary.wheel_icons[18];
                case RewardTypes.RAINBOWBOMB_CARD:
                    return GFXLibrary.wheel_icons[21];
                case RewardTypes.PSIBLAST_CARD:
                    return GFXLibrary.wheel_icons[22];
                case RewardTypes.STUN_CARD:
                    return GFXLibrary.wheel_icons[27];
                case RewardTypes.TURNED_CARD:
                    return GFXLibrary.wheel_icons[28];
                case RewardTypes.CARD_PACK:
                    return GFXLibrary.wheel_icons[30];
                case RewardTypes.TOKEN_WHEEL_SPIN:
                    return null;
                case RewardTypes.TOKEN_LIFELONGKING_SPIN:
                    return GFXLibrary.wheel_icons[29];
                case RewardTypes.ARTIFACT_CARD:
                    return GFXLibrary.wheel_icons[31];
                case RewardTypes.SHIELDED_CARD:
                    return GFXLibrary.wheel_icons[32];
                case RewardTypes.CRUMBLE_CARD:
                    return GFXLibrary.wheel_icons[33];
                case RewardTypes.PLAGUE_CARD:
                    return GFXLibrary.wheel_icons[34];
                case RewardTypes.CRYSTAL_CARD:
                    return GFXLibrary.wheel_icons[35];
                case RewardTypes.RUBBERSTAMP_CARD:
                    return GFXLibrary.wheel_icons[36];
                case RewardTypes.PENTAGRAM_CARD:
                    return GFXLibrary.wheel_icons[37];
                case RewardTypes.BEESLAYEDIT_CARD:
                    return GFXLibrary.wheel_icons[38];
                case RewardTypes.PETRIFICATION_CARD:
                    return GFXLibrary.wheel_icons[39];
                case RewardTypes.MUD_CARD:
                    return GFXLibrary.wheel_icons[40];
                case RewardTypes.LOSTKEY_CARD:
                    return GFXLibrary.wheel_icons[41];
                case RewardTypes.RECIPROC_CARD:
                    return GFXLibrary.wheel_icons[42];
                case RewardTypes.CASTLE_CARD:
                    return GFXLibrary.wheel_icons[43];
                case RewardTypes.CHANCECHEST_CARD:
                    return GFXLibrary.wheel_icons[44];
                case RewardTypes.POWDERKEG_CARD:
                    return GFXLibrary.wheel_icons[45];
                case RewardTypes.BLOODSPLATTER_CARD:
                    return GFXLibrary.wheel_icons[46];
                case RewardTypes.SAPPER_CARD:
                    return GFXLibrary.wheel_icons[47];
                case RewardTypes.SIGNPOST_CARD:
                    return GFXLibrary.wheel_icons[48];
                case RewardTypes.MINE_CARD:
                    return GFXLibrary.wheel_icons[49];
                case RewardTypes.PHYLACTERY_CARD:
                    return GFXLibrary.wheel_icons[50];
                case RewardTypes.AIRBURST_CARD:
                    return GFXLibrary.wheel_icons[51];
                case RewardTypes.FORTRESS_CARD:
                    return GFXLibrary.wheel_icons[52];
                case RewardTypes.OCTOPUSGARDEN_CARD:
                    return GFXLibrary.wheel_icons[53];
                case RewardTypes.ROYALSIGNPOST_CARD:
                    return GFXLibrary.wheel_icons[54];
                case RewardTypes.SUPPORT_CARD:
                    return GFXLibrary.wheel_icons[55];
                case RewardTypes.SANDSTORM_CARD:
                    return GFXLibrary.wheel_icons[56];
                case RewardTypes.GEMMINE_CARD:
                    return GFXLibrary.wheel_icons[57];
                case RewardTypes.EXPLOSIVEGEMS_CARD:
                    return GFXLibrary.wheel_icons[58];
                case RewardTypes.SCATTERINGSPIT_CARD:
                    return GFXLibrary.wheel_icons[59];
                case RewardTypes.GEMCHEST_CARD:
                    return GFXLibrary.wheel_icons[60];
                case RewardTypes.LUCKYEGG_CARD:
                    return GFXLibrary.wheel_icons[61];
            }
        }

        return null;
    }

    /// <summary>
    /// Credits the stored reward to local game state as soon as the target is set, before the arrow
    /// lands. Gold and points are added by amount, and packs go through cardPackManager with a pack
    /// number and the amount; the super pack adds five packs. Each card reward adds one profile
    /// card with the server's card value and the string getStringFromCard returns for the listed
    /// number. TOKEN_WHEEL_SPIN and types without a case change nothing.
    /// </summary>
    private void giveReward()
    {
        switch (m_storedReward.rewardType)
        {
            case RewardTypes.GOLD:
                GameEngine.Instance.World.addGold(m_storedReward.rewardAmount);
                break;
            case RewardTypes.FAITH_POINTS:
                GameEngine.Instance.World.addFaithPoints(m_storedReward.rewardAmount);
                break;
            case RewardTypes.TOKEN_GENERIC_WHEEL_SPIN:
                // Generic wheel-spin tickets go to this wheel's own type, so they appear in the
                // count when stopWheel refreshes it.
                GameEngine.Instance.World.addTickets(m_wheelType, m_storedReward.rewardAmount);
                break;
            case RewardTypes.RESEARCH_POINTS:
                GameEngine.Instance.World.addResearchPoints(m_storedReward.rewardAmount);
                break;
            case RewardTypes.TOAD_CARD:
                GameEngine.Instance.World.ProfileCardpoints += m_storedReward.rewardAmount;
                break;
            case RewardTypes.TOAD_CARD_PACK:
                GameEngine.Instance.cardPackManager.addCardPack(27, m_storedReward.rewardAmount);
                break;
            case RewardTypes.STONE_CARD_PACK:
                GameEngine.Instance.cardPackManager.addCardPack(4, m_storedReward.rewardAmount);
                break;
            case RewardTypes.ARTIFACT_PACK:
                GameEngine.Instance.cardPackManager.addCardPack(1, m_storedReward.rewardAmount);
                break;
            case RewardTypes.CARD_PACK:
                GameEngine.Instance.cardPackManager.addCardPack(49, m_storedReward.rewardAmount);
                break;
            case RewardTypes.SUPER_PACK:
                GameEngine.Instance.cardPackManager.addCardPack(1, m_storedReward.rewardAmount);
                GameEngine.Instance.cardPackManager.addCardPack(3, m_storedReward.rewardAmount);
                GameEngine.Instance.cardPackManager.addCardPack(4, m_storedReward.rewardAmount);
                GameEngine.Instance.cardPackManager.addCardPack(27, m_storedReward.rewardAmount);
                GameEngine.Instance.cardPackManager.addCardPack(28, m_storedReward.rewardAmount);
                break;
            case RewardTypes.LIGHTNING_CARD:
                // A negative card value from the server skips the card; the same guard applies to
                // every card case below.
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3077));
                }
                break;
            case RewardTypes.CURSED_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3114));
                }
                break;
            case RewardTypes.CHANCE_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3086));
                }
                break;
            case RewardTypes.CHEST_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3161));
                }
                break;
            case RewardTypes.VOODOO_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3090));
                }
                break;
            case RewardTypes.ROYAL_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3118));
                }
                break;
            case RewardTypes.RAINBOWBOMB_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3169));
                }
                break;
            case RewardTypes.PSIBLAST_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3165));
                }
                break;
            case RewardTypes.STUN_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3078));
                }
                break;
            case RewardTypes.TURNED_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3079));
                }
                break;
            case RewardTypes.ARTIFACT_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3264));
                }
                break;
            case RewardTypes.SHIELDED_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3201));
                }
                break;
            case RewardTypes.CRUMBLE_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3115));
                }
                break;
            case RewardTypes.PLAGUE_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3091));
                }
                break;
            case RewardTypes.CRYSTAL_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3121));
                }
                break;
            case RewardTypes.RUBBERSTAMP_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(257));
                }
                break;
            case RewardTypes.PENTAGRAM_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3119));
                }
                break;
            case RewardTypes.BEESLAYEDIT_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3269));
                }
                break;
            case RewardTypes.PETRIFICATION_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(258));
                }
                break;
            case RewardTypes.MUD_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3202));
                }
                break;
            case RewardTypes.LOSTKEY_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3270));
                }
                break;
            case RewardTypes.RECIPROC_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(2307));
                }
                break;
            case RewardTypes.CASTLE_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3273));
                }
                break;
            case RewardTypes.CHANCECHEST_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3277));
                }
                break;
            case RewardTypes.POWDERKEG_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(259));
                }
                break;
            case RewardTypes.BLOODSPLATTER_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3271));
                }
                break;
            case RewardTypes.SAPPER_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3203));
                }
                break;
            case RewardTypes.SIGNPOST_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3274));
                }
                break;
            case RewardTypes.MINE_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3268));
                }
                break;
            case RewardTypes.PHYLACTERY_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3031));
                }
                break;
            case RewardTypes.AIRBURST_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3123));
                }
                break;
            case RewardTypes.FORTRESS_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3032));
                }
                break;
            case RewardTypes.OCTOPUSGARDEN_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(2690));
                }
                break;
            case RewardTypes.ROYALSIGNPOST_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(2696));
                }
                break;
            case RewardTypes.SUPPORT_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(2946));
                }
                break;
            case RewardTypes.SANDSTORM_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(2965));
                }
                break;
            case RewardTypes.GEMMINE_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3278));
                }
                break;
            case RewardTypes.EXPLOSIVEGEMS_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3045));
                }
                break;
            case RewardTypes.SCATTERINGSPIT_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(2947));
                }
                break;
            case RewardTypes.GEMCHEST_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(3283));
                }
                break;
            case RewardTypes.LUCKYEGG_CARD:
                if (m_cardAdded >= 0)
                {
                    GameEngine.Instance.cardsManager.addProfileCard(m_cardAdded, CommonTypes.CardTypes.getStringFromCard(2072));
                }
                break;
            case RewardTypes.TOKEN_WHEEL_SPIN:
                break;
            // These three token rewards add card packs by amount rather than tickets.
            case RewardTypes.TOKEN_VETERAN_WHEEL_SPIN:
                GameEngine.Instance.cardPackManager.addCardPack(3, m_storedReward.rewardAmount);
                break;
            case RewardTypes.TOKEN_ONLINE_KING_WHEEL_SPIN:
                GameEngine.Instance.cardPackManager.addCardPack(28, m_storedReward.rewardAmount);
                break;
            case RewardTypes.TOKEN_LIFELONGKING_SPIN:
                GameEngine.Instance.cardPackManager.addCardPack(50, m_storedReward.rewardAmount);
                break;
            default:
                break;
        }
    }
}
