using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Kingdoms {
    public class AvatarPanel2 : UserControl {
        //Used for updating
        public AvatarContainer avatarData = new AvatarContainer();
        public bool forceRedraw = true;
        Bitmap _backBuffer;
        private IContainer components;

        public AvatarPanel2() {
            InitializeComponent();
        }

        public void update(AvatarContainer data) {
            avatarData = data;
            forceRedraw = true;
            Refresh();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            AutoScaleMode = AutoScaleMode.None;
        }
    }
}
