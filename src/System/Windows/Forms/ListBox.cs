/*
 * Gives a list box the selection, item and event members of ListControl, with every setter
 * discarding its input and most getters returning fixed values. SelectedItems and SelectedItem
 * both read the public field o, the only state those getters share. Only SelectedIndexChanged
 * keeps anything, storing handlers through a lock-free compare-and-swap loop.
 */
using System;
using System.Collections;

namespace System.Windows.Forms
{
	public class ListBox : ListControl, IEnumerable
	{
        /// <summary>
        /// Backs both SelectedItems and SelectedItem; this class never assigns it, so it stays null
        /// unless outside code sets it.
        /// </summary>
        public object o;
		public ListBox()
		{
		}
         public void SetSelected(int index, bool value)
        {
        }
        public object SelectedItems{
            get { return o; }
            set{}
        }
        public override int SelectedIndex{
            // Reads -1, the no-selection value, whatever was assigned.
            get { return -1; }
            set{}
        }
        public object SelectedItem{
            get { return o; }
            set{}
        }
		public ObjectCollection Items{
			// Builds a new collection on every read, so two reads never return the same instance.
			get { return new ObjectCollection(); }
		}
		public virtual int ItemHeight{
			get { return 0; }
			set{}
		}
		public virtual SelectionMode SelectionMode{
			get { return SelectionMode.One; }
			set{}
		}
        /// <summary>
        /// Combined handler list; null until the first handler is added.
        /// </summary>
        EventHandler selectedIndexChanged;
        public event EventHandler SelectedIndexChanged
        {
            add {
                EventHandler prev_handler;
                EventHandler current_handler;
                         prev_handler = this.selectedIndexChanged;

                // Build the combined list from the value read, then store it only if the field
                // still holds that value; otherwise CompareExchange returns the newer list and the
                // loop retries. If thread B stores H1+H2 after A read H1, A's swap fails and A
                // retries from H1+H2.
                do
                {
                    current_handler = prev_handler;
                    prev_handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.selectedIndexChanged, (EventHandler)Delegate.Combine(current_handler, value), prev_handler);
                }
                while ((object)prev_handler != (object)current_handler);
            }
            remove {
                EventHandler prev_handler;
                EventHandler current_handler;
                         prev_handler = this.selectedIndexChanged;

                // Same retry loop; Delegate.Remove drops the last occurrence of the handler,
                // leaves the list unchanged when it is absent, and yields null when removing the
                // only one.
                do
                {
                    current_handler = prev_handler;
                    prev_handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.selectedIndexChanged, (EventHandler)Delegate.Remove(current_handler, value), prev_handler);
                }
                while ((object)prev_handler != (object)current_handler);


            }
        }  
        public IEnumerator GetEnumerator()
        {
            return null;
        }


				
		/// <summary>
		/// Answers as an always-empty list: Count 0, Contains false, IndexOf 0, and the mutators do
		/// nothing.
		/// </summary>
		public class ObjectCollection : IList, ICollection, IEnumerable
		{	
            public ObjectCollection()
			{
			}
            public int Count
			{
				get { return 0; }
			}
			public bool IsSynchronized
			{
				get { return false; }
			}
			public object SyncRoot
			{
				// Returns the collection itself, so locking on SyncRoot locks this instance.
				get { return this; }
			}
			public IEnumerator GetEnumerator()
			{
				return null;
			}
			
			public void CopyTo(Array arr, int i)
			{
			}
			
			public object Clone()
			{
				return null;
			}
			
			public int Add(object o)
            {
				return 0;
			}
			public virtual void Add(Control c)
			{
			}
			public void Clear()
			{
			}
			public bool Contains(object o)
			{
                return false;
			}
			public int IndexOf(object o)
			{
                return 0;
			}
			public void Insert(int i, object o)
			{
				
			}
			public void Remove(object o)
			{
			}
			public virtual void Remove(Control c)
			{
			}
			public void RemoveAt(int i)
			{
			}
			public bool IsFixedSize
			{
				get { return false; }
			}
			public bool IsReadOnly
			{
				get { return false; }
			}
			public object this[int index]  
			{
				// Returns the boxed index itself, so this[3] yields 3.
				get { return index; }
				set{}
			}
			public virtual int ItemHeight
			{
				get { return 0; }
				set{}
			}

		}
	}
}
