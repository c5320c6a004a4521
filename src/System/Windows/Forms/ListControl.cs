/*
 * Base list control: FormattingEnabled reads false, DataSource null, and subclasses supply
 * SelectedIndex.
 */
namespace System.Windows.Forms
{
	public abstract class ListControl : Control
	{
 		protected ListControl()
		{
		}
		public bool FormattingEnabled
		{
			get { return false; }
			set{}
		}
		public object DataSource{
			get { return null; }
			set{}
		}
		public abstract int SelectedIndex{set; get;}
	}
}
