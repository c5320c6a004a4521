namespace System.Windows.Forms
{
	public abstract class ListControl : Control
	{
 		protected ListControl()
		{
		}
		public bool FormattingEnabled
		{
			get { return this.FormattingEnabled; }
			set{}
		}
		public object DataSource{
			get { return this.DataSource; }
			set{}
		}
		/// <summary>
		/// Every derived list control must supply both accessors of SelectedIndex.
		/// </summary>
		public abstract int SelectedIndex{set; get;}
	}
}
