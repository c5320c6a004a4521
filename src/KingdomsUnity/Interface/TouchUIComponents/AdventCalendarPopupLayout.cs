/*
 * Runs a door-picking advent calendar popup. The constructor lays out doors over a background,
 * with a title and a status image beside it. A click on a door posts the door index to the profile
 * server and disables further picks. The server response updates the shared AdventCalendarState,
 * which all later steps read. An opening-door animation then leads to a win, another-try or lose
 * status. A win starts a chain of eased callbacks: the prize falls, everything bounces, and the
 * prize opens to show its contents.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using WelneVan.Unity.HTTP;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using static Kingdoms.GFXLibrary;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents {
    class AdventCalendarPopupLayout : CSDControl {
        /// <summary>
        /// Shared calendar state: per-door values, guess count, chance count, win flag and prizes.
        /// Every enable and outcome decision reads it.
        /// </summary>
        AdventCalendarState m_State;
        /// <summary>
        /// True from the moment a pick is posted until the request fails or the door animation
        /// finishes. It stops a second pick while one is in flight.
        /// </summary>
        bool attemptPending;

        CSDImage background;
        CSDControl buttonMount;
        CSDImage statusImage;
        CSDImage titleImage;
        /// <summary>
        /// The door button that was clicked, kept so the callback can put the animated door in its
        /// place.
        /// </summary>
        CSDButton activeDoor;
        /// <summary>
        /// The currently shown prize control, if any. onSuccess removes it before adding a new one.
        /// </summary>
        AdventPrize prize;

        List<CSDButton> doors = new List<CSDButton>();

        public AdventCalendarPopupLayout(AdventCalendarState state) {
            m_State = state;
            buttonMount = new CSDControl();
            // The background's own aspect ratio, so the panel is 425 scaled pixels tall with a
            // matching width.
            float aspect = (float)AdventBackground.Width / (float)AdventBackground.Height;
            int height = 425 * InterfaceMgr.UIScale;
            int width = (int)(height * aspect);

            int x = 0; int y = 0;
            for (int i = 0; i < state.Doors.Length; i++) {
                CSDButton door = new CSDButton();
                // A door with state 0 gets frame 0 of the door frames, and any other value gets
                // frame 7. The same frame array later drives the opening animation.
                if (m_State.Doors[i] == 0)
                    door.ImageNorm = AdventDoor[0];
                else
                    door.ImageNorm = AdventDoor[7];

                // The scale comes from the door image's natural width, so each door ends up a
                // quarter of the background width. For example, a 637-pixel-wide background gives
                // doors about 159 pixels wide.
                float doorScale = (width / 4.0f) / (float)door.Width;
                door.Size = new Size((int)(door.Width * doorScale), (int)(door.Height * doorScale));
                // The door index is stored on the button, and onOpenDoorStart reads it back as the
                // guess.
                door.Data = i;
                door.Position = new Point(x, y);

                x += door.Width;
                // Three doors per row: after indices 2, 5, 8 and so on, the row wraps. x returns
                // to 0 and y moves down by one door height.
                if (i % 3 == 2) {
                    y += door.Height;
                    x = 0;
                }

                doors.Add(door);
                buttonMount.addControl(door);

                // The mount grows to the furthest door edge, so it can be centred on the
                // background below.
                buttonMount.Width = Math.Max(buttonMount.Width, door.Rectangle.Right);
                buttonMount.Height = Math.Max(buttonMount.Height, door.Rectangle.Bottom);
            }
            setDoorsEnabled(true);

            background = new CSDImage();
            background.Image = AdventBackground;
            background.Size = new Size(width, height);
            background.Position = new Point(0, 0);
            addControl(background);

            CSDExtendingPanel whiteOverlay = new CSDExtendingPanel();
            whiteOverlay.Size = background.Size;
            whiteOverlay.CreateInverseWhite();
            background.addControl(whiteOverlay);

            // buttonMount was sized by the loop above, so it can only be centred here, after the
            // background size is known.
            buttonMount.Position = new Point(background.Width / 2 - buttonMount.Width / 2, background.Height / 2 - buttonMount.Height / 2);
            background.addControl(buttonMount);

            titleImage = new CSDImage();
            titleImage.Image = AdventTitle;
            titleImage.Size = titleImage.Size * InterfaceMgr.UIScale;
            // The title sits to the right of the background, one padding away, aligned with its
            // top.
            titleImage.Position = new Point(background.Rectangle.Right + InterfaceMgr.padding, background.Y);
            addControl(titleImage);

            statusImage = new CSDImage();
            statusImage.Image = AdventInstruction;
            statusImage.Size = statusImage.Size * InterfaceMgr.UIScale;
            // The status text is centred under the title, two paddings below it.
            statusImage.Position = new Point(titleImage.X + titleImage.Width / 2 - statusImage.Width / 2, titleImage.Rectangle.Bottom + InterfaceMgr.padding * 2);
            addControl(statusImage);
        }

        /// <summary>
        /// Click handler for a door. It does nothing while a pick is pending, after a win, or once
        /// guesses reach chances.
        /// </summary>
        void onOpenDoorStart() {
            if (attemptPending || m_State.Won || m_State.Guesses >= m_State.Chances)
                return;
            // The clicked control's Data is the door index set in the constructor.
            int guess = CustomSelfDrawPanel.StaticClickedControl.Data;
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("interface", "IChristmas_pickDoor");
            // The request body is a JSON string built by concatenation. It carries the profile
            // user and session guids and the guess as a string.
            parms.Add("data", "{ \"userguid\" : \"" + RemoteServices.Instance.UserGuidProfileSite + "\", \"sessionguid\" : \"" + RemoteServices.Instance.SessionGuidProfileSite + "\", \"guess\" : \"" + guess.ToString() + "\" }");
            // The response comes back through onOpenDoorCallback.
            RPCGlobals.HTTP.beginPostRequest(URLs.ProfileProtocol + "://" + URLs.ProfileServerAddressWeb + "/christmas/api/", onOpenDoorCallback, parms);
            attemptPending = true;
            // Remembered so the callback knows which button to replace with the animation.
            activeDoor = (CSDButton)CustomSelfDrawPanel.StaticClickedControl;

            // Alpha 0 white: the instruction text fades out while the request is in flight.
            Color c = Color.FromArgb(0, 255, 255, 255);
            EaseController fadeOut = new EaseColorTo(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.IN, EaseController.EaseLoop.NONE, 1.0f, c);
            statusImage.SetEasingController(fadeOut);

            setDoorsEnabled(false);
        }

        void onOpenDoorCallback(Response response) {
            // Failure covers no response, a non-200 status, or a response the state cannot parse.
            // In each case the doors are re-armed, the pending flag is cleared and a connection
            // alert is shown.
            if (response == null || response.status != 200 || !m_State.ParseDoorResponse(response)) {
                setDoorsEnabled(true);
                attemptPending = false;
                InterfaceMgr.Instance.showAlert(SK.Text("ERRORCODE_CONNECTION_NO_SERVER", "Cannot Connect to Server"));
            }
            else {
                // The animated door copies the button's position and size, and the button is
                // hidden, so the door appears to open in place.
                CSDAnimatedImage animDoor = new CSDAnimatedImage();
                animDoor.Images = AdventDoor;
                animDoor.Position = activeDoor.Position;
                animDoor.Size = activeDoor.Size;
                activeDoor.Visible = false;

                // On a win, a present a third of its scaled size is centred in the door's slot
                // before the animated door is added.
                if (m_State.Won) {
                    CSDImage present = new CSDImage();
                    present.Image = AdventPresent;
                    present.Size = new Size(present.Width * InterfaceMgr.UIScale / 3, present.Height * InterfaceMgr.UIScale / 3);
                    present.Position = new Point(animDoor.X + animDoor.Width / 2 - present.Width / 2, animDoor.Y + animDoor.Height / 2 - present.Height / 2);
                    buttonMount.addControl(present);
                }
                buttonMount.addControl(animDoor);
                // The animation runs for 0.8 and then calls onOpenDoorFinish. attemptPending stays
                // true until then.
                animDoor.start(onOpenDoorFinish, 0.8f);
            }
        }

        void onOpenDoorFinish() {
            attemptPending = false;
            // There are three outcomes: a win, a miss with guesses left (the doors are re-armed),
            // or no guesses left (the tomorrow message).
            if (m_State.Won) {
                statusImage.Image = AdventSuccess;
                // Each swap of the status image is followed by scaling its size by UIScale, as in
                // the constructor.
                statusImage.Size = statusImage.Size * InterfaceMgr.UIScale;
                onSuccess();
            }
            else if (m_State.Guesses < m_State.Chances) {
                statusImage.Image = AdventAnotherGo;
                statusImage.Size = statusImage.Size * InterfaceMgr.UIScale;
                setDoorsEnabled(true);
            }
            else {
                statusImage.Image = AdventLose;
                statusImage.Size = statusImage.Size * InterfaceMgr.UIScale;
                addTomorrowMessage();
            }

            // Fades the new status image back in from the transparent colour set when the pick
            // started.
            EaseController fadeIn = new EaseColorTo(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.IN, EaseController.EaseLoop.NONE, 1.0f, ARGBColors.White);
            statusImage.SetEasingController(fadeIn);
        }

        /// <summary>
        /// Adds a "tomorrow" image under the status text, three paddings below. It starts
        /// transparent and fades in over 1.0.
        /// </summary>
        void addTomorrowMessage() {
            CSDImage tomorrow = new CSDImage();
            tomorrow.Image = AdventTomorrow;
            tomorrow.Size = tomorrow.Size * InterfaceMgr.UIScale;
            tomorrow.Position = new Point(statusImage.X + statusImage.Width / 2 - tomorrow.Width / 2, statusImage.Rectangle.Bottom + InterfaceMgr.padding * 3);
            tomorrow.SetColor(ARGBColors.Transparent);
            addControl(tomorrow);

            EaseController fadeIn = new EaseColorTo(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.IN, EaseController.EaseLoop.NONE, 1.0f, ARGBColors.White);
            tomorrow.SetEasingController(fadeIn);
        }

        /// <summary>
        /// A door gets the click handler only while guesses remain, nothing is won, its index is
        /// within the state's door array and its state is 0. Every other door has its handler
        /// cleared.
        /// </summary>
        void setDoorsEnabled(bool enabled) {
            foreach (CSDButton door in doors) {
                if (m_State.Guesses < m_State.Chances && !m_State.Won && m_State.Doors.Length > door.Data && m_State.Doors[door.Data] == 0) {
                    door.setClickDelegate(onOpenDoorStart);
                }
                else {
                    door.setClickDelegate(null);
                }
            }
        }

        /// <summary>
        /// Win sequence. The prize for the first entry of the state's prize list starts 1000 scaled
        /// pixels above its resting spot, which is three quarters down the background. It falls
        /// that distance over 3 after a 2 delay, and onPrizeDrop follows.
        /// </summary>
        void onSuccess() {
            if (prize != null) {
                removeControl(prize);
            }

            prize = new AdventPrize(m_State.Prizes[0]);
            prize.Position = new Point(background.X + background.Width / 2 - prize.Width / 2, background.Y + background.Height * 3 / 4 - prize.Height / 2 - 1000 * InterfaceMgr.UIScale);

            EaseController bounce = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.IN, EaseController.EaseLoop.NONE, 3.0f, new Point(0, 1000 * InterfaceMgr.UIScale));
            bounce.onComplete = onPrizeDrop;
            bounce.AddDelay(2f);
            prize.SetEasingController(bounce);

            CSDImage shadow = new CSDImage();
            shadow.Image = AdventPresentShadow;
            shadow.Size = new Size(180 * InterfaceMgr.UIScale, 195 * InterfaceMgr.UIScale);
            // The shadow is placed at the prize's landing spot by adding back the 1000 offset. It
            // fades in after a 10 delay.
            shadow.Position = new Point(prize.X + prize.Width / 2 - shadow.Width / 2, prize.Y + prize.Height / 2 - shadow.Height / 2 + 1000 * InterfaceMgr.UIScale);
            shadow.SetColor(ARGBColors.Transparent);
            EaseController fadein = new EaseColorTo(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.IN, EaseController.EaseLoop.NONE, 0.3f, ARGBColors.White);
            fadein.AddDelay(10f);
            shadow.SetEasingController(fadein);
            addControl(shadow);

            addControl(prize);

            // The calendar background fades out while the prize falls.
            EaseController fadeBG = new EaseColorTo(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.IN, EaseController.EaseLoop.NONE, 1.0f, ARGBColors.Transparent);
            background.SetEasingController(fadeBG);
        }

        /// <summary>
        /// Landing bounce: the background, title and status rise 10 scaled pixels and the prize
        /// rises 20, over 0.3. When the prize finishes, onPrizeBounce runs.
        /// </summary>
        void onPrizeDrop() {
            EaseController bbg = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUTIN, EaseController.EaseLoop.NONE, 0.3f, new Point(0, -10 * InterfaceMgr.UIScale));
            background.SetEasingController(bbg);

            EaseController bt = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUTIN, EaseController.EaseLoop.NONE, 0.3f, new Point(0, -10 * InterfaceMgr.UIScale));
            titleImage.SetEasingController(bt);

            EaseController bp = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUTIN, EaseController.EaseLoop.NONE, 0.3f, new Point(0, -10 * InterfaceMgr.UIScale));
            statusImage.SetEasingController(bp);

            EaseController pr = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUTIN, EaseController.EaseLoop.NONE, 0.3f, new Point(0, -20 * InterfaceMgr.UIScale));
            prize.SetEasingController(pr);
            pr.onComplete = onPrizeBounce;
        }

        /// <summary>
        /// Moves everything back down by the same amounts, so the net movement of the bounce is
        /// zero. It then opens the prize and shows the tomorrow message.
        /// </summary>
        void onPrizeBounce() {
            EaseController bbg = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUTIN, EaseController.EaseLoop.NONE, 0.3f, new Point(0, 10 * InterfaceMgr.UIScale));
            background.SetEasingController(bbg);

            EaseController bt = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUTIN, EaseController.EaseLoop.NONE, 0.3f, new Point(0, 10 * InterfaceMgr.UIScale));
            titleImage.SetEasingController(bt);

            EaseController bp = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUTIN, EaseController.EaseLoop.NONE, 0.3f, new Point(0, 10 * InterfaceMgr.UIScale));
            statusImage.SetEasingController(bp);

            EaseController pr = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUTIN, EaseController.EaseLoop.NONE, 0.3f, new Point(0, 20 * InterfaceMgr.UIScale));
            prize.SetEasingController(pr);
            prize.open();

            addTomorrowMessage();
        }
    }

    /// <summary>
    /// Present box made of a bottom and a lid image stacked at the same origin, sized 180 by 150
    /// scaled pixels. The m_Type value selects the image shown when it opens.
    /// </summary>
    public class AdventPrize : CSDControl {
        CSDImage box = new CSDImage();
        CSDImage lid = new CSDImage();
        int m_Type;

        public AdventPrize(int type) {
            m_Type = type;
            box.Image = AdventPresentBottom;
            lid.Image = AdventPresentTop;
            Size = new Size(180 * InterfaceMgr.UIScale, 150 * InterfaceMgr.UIScale);
            box.Position = Point.Empty;
            lid.Position = Point.Empty;
            addControl(box);
            addControl(lid);
        }

        /// <summary>
        /// Keeps both child images the same size as the control whenever it is resized.
        /// </summary>
        public override Size Size {
            get { return base.Size; }
            set {
                base.Size = value;
                box.Size = value;
                lid.Size = value;
            }
        }

        public void open() {
            // The lid moves 20 scaled pixels up and left while rotating by -30 over 0.3.
            EaseController lidopen = new EaseMoveByRotateBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUTIN, EaseController.EaseLoop.NONE, 0.3f, new Point(-20 * InterfaceMgr.UIScale, -20 * InterfaceMgr.UIScale), -30.0f);
            lid.SetEasingController(lidopen);

            CSDImage content = new CSDImage();
            content.Image = AdventPrizeType.GetImage(m_Type);
            int max = Math.Max(content.Width, content.Height);
            // The content is scaled so its longer side equals the minimum button width. For
            // example, a 200×100 image with a width of 80 gives a scale of 0.4 and a size of
            // 80×40.
            float scale = (float)InterfaceMgr.minButtonSize.Width / (float)max;
            content.Size = new Size((int)(content.Width * scale), (int)(content.Height * scale));
            content.SetColor(ARGBColors.Transparent);
            content.Position = new Point(Width / 2 - content.Width / 2, Height / 2 - content.Height / 2);

            EaseController fadeIn = new EaseColorTo(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.2f, ARGBColors.White);
            content.SetEasingController(fadeIn);
            // The content fades in over 0.2 after a 1.5 delay. Its completion starts a 4.0
            // transform that offsets it by (10, -130) scaled pixels and sizes it to the minimum
            // button size.
            fadeIn.AddDelay(1.5f);

            fadeIn.onComplete = delegate() {
                EaseController offset = new EaseTransform(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 4.0f, new Point(10 * InterfaceMgr.UIScale, -130 * InterfaceMgr.UIScale), InterfaceMgr.minButtonSize, 0.0f);
                content.SetEasingController(offset);
            };

            // The box is removed and added back after the content. The child order becomes lid,
            // content, box.
            removeControl(box);
            addControl(content);
            addControl(box);
        }
    }
}
