/*
 * Copies managed strings into unmanaged memory and ties the release of each copy to an owning
 * object. marshal_context keeps a list of owned objects, and disposing it disposes every entry
 * that implements IDisposable, in insertion order. HGlobalStringHandle allocates a null-terminated
 * UTF-16 copy of a string with Marshal.StringToHGlobalUni, hands its address to the caller, and
 * frees it with FreeHGlobal when disposed. Both handle types send either Dispose path to the same
 * cleanup helper.
 */
using System;

#pragma warning disable 0169
#pragma warning disable 0649
#pragma warning disable 0414

namespace msclr
{
	namespace interop
	{
		internal class context_node_base
		{
			public context_node_base()
			{
			}
			
			public static bool _Needs_Context = true;
		}

		internal class marshal_context : IDisposable
        {
            internal readonly System.Collections.Generic.LinkedList<object> _clean_up_list = new System.Collections.Generic.LinkedList<object>();

            public marshal_context() {
            }

			private void _Clean_up()
            {
                System.IDisposable disposable;
                object cur = null;
                System.Collections.Generic.LinkedList<object>.Enumerator enumerater = _clean_up_list.GetEnumerator();
                while (enumerater.MoveNext()) { 
                    cur = enumerater.Current;
                    // Entries that don't implement IDisposable are passed over without error.
                    if ((disposable = cur as IDisposable) != null) {
                        disposable.Dispose();
                    }
                }
            }

            protected virtual void Dispose(bool disposing) {
                if (disposing) {
                    _Clean_up();
                }
            }

            #region IDisposable Members

            public void Dispose() {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion
        }

        unsafe internal class UnmanagedStringHandle : context_node_base, IDisposable
        {
			private unsafe System.SByte* _ptr;

			protected virtual unsafe void Dispose(bool disposing)
                {
				    if (disposing)
					    this._Cleanup();
				    else
					    this._Cleanup_helper();
                }

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}

			private void _Cleanup()
			{
				this._Cleanup_helper();
			}

			private unsafe void _Cleanup_helper()
			{
				// A null pointer means there is nothing to release.
				if (this._ptr != null)
					Module1.free(this._ptr);
			}
		}

        unsafe internal class HGlobalStringHandle : context_node_base, System.IDisposable
        {
			private System.IntPtr _ip;

			public unsafe HGlobalStringHandle(char** _to_object, string _from_object)
            {
				// StringToHGlobalUni returns IntPtr.Zero for a null string, so the caller receives
				// a null pointer and cleanup later skips the free.
				System.IntPtr _local = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
				// The pointer written to *_to_object stays valid only until this handle is
				// disposed, because it points into the block this handle frees.
				this._ip = _local;
				*_to_object = (char*)((void*)_ip);
            }

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
					this._Cleanup();
				else
					this._Cleanup_helper();
			}

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}

			private void _Cleanup()
			{
				this._Cleanup_helper();
			}

			private void _Cleanup_helper()
			{
				if (this._ip != System.IntPtr.Zero)
				{
					System.Runtime.InteropServices.Marshal.FreeHGlobal(_ip);
					// Zeroing the field makes a second Dispose a no-op instead of freeing the same
					// block twice.
					this._ip = System.IntPtr.Zero;
				}
			}
		}
	}
}
