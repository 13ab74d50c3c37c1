using System;
using System.Runtime.InteropServices;

namespace BELDADEX
{
	public partial class RecipientCollection
	{
		/// <summary>
		/// The recipients as the MAPI MapiRecipDesc array, copied into a pinned byte array. The caller
		/// disposes the handle when MAPISendMail has returned.
		/// </summary>
		internal ByteArrayHandle GetNativeApiBytes()
		{
			RecipientArray recipients = GetRecipientArray();
			byte[] bytes = new byte[recipients.Count * RecipientArray.StructureSize];
			if (bytes.Length > 0)
				Marshal.Copy(recipients.Handle, bytes, 0, bytes.Length);
			return new ByteArrayHandle(bytes, recipients);
		}

		/// <summary>
		/// A pinned byte array; disposing it unpins the array and frees the recipient strings it points to.
		/// </summary>
		internal sealed class ByteArrayHandle : IDisposable
		{
			private GCHandle handle;
			private RecipientArray recipients;

			internal ByteArrayHandle(byte[] bytes, RecipientArray recipients)
			{
				this.handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
				this.recipients = recipients;
			}

			public IntPtr AddrOfPinnedObject()
			{
				return this.handle.AddrOfPinnedObject();
			}

			public void Dispose()
			{
				if (this.handle.IsAllocated)
					this.handle.Free();
				this.recipients.Dispose();
			}
		}

		internal partial struct RecipientArray
		{
			internal static readonly int StructureSize = Marshal.SizeOf(typeof(MapiMailMessage.NativeApi.MapiRecipientDesc));

			/// <summary>
			/// Marshals every recipient of the collection into one block of unmanaged memory.
			/// </summary>
			public RecipientArray(RecipientCollection collection)
			{
				m_count = collection.Count;
				m_handle = m_count == 0 ? IntPtr.Zero : Marshal.AllocHGlobal(m_count * StructureSize);
				for (int i = 0; i < m_count; i++)
					Marshal.StructureToPtr(collection[i].GetNativeApiDesc(), new IntPtr(m_handle.ToInt64() + i * StructureSize), false);
			}

			public IntPtr Handle
			{
				get { return m_handle; }
			}

			public int Count
			{
				get { return m_count; }
			}

			public void Dispose()
			{
				if (m_handle == IntPtr.Zero)
					return;
				for (int i = 0; i < m_count; i++)
					Marshal.DestroyStructure(new IntPtr(m_handle.ToInt64() + i * StructureSize), typeof(MapiMailMessage.NativeApi.MapiRecipientDesc));
				Marshal.FreeHGlobal(m_handle);
				m_handle = IntPtr.Zero;
				m_count = 0;
			}
		}
	}
}
