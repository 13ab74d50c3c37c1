/*
 * Moves a string between windows one byte at a time: PostString encodes it with the chosen
 * encoding and, on a new thread, posts one message per byte, then one message whose lParam is
 * zero. BuildStr is the receiving half. Each nonzero lParam handed to it appends its low byte to a
 * list. The zero one decodes the list with the same encoding, clears it and returns the text. Both
 * sides must use the same Encode setting, or the bytes decode to other characters.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Threading;
using System.Text;
using System.Windows.Forms;

namespace BELDADEX
{
	public class BuildString
	{
		private string strOut = string.Empty;
        /// <summary>
        /// Bytes gathered by BuildStr since the last zero lParam; emptied each time a string is
        /// returned.
        /// </summary>
        private ArrayList buffList = new ArrayList();
        private System.Text.Encoding EncodeToUse = System.Text.Encoding.UTF8;
		private int m_hWnd;
		private int m_wMsg;
		private int m_wParam;
        [DllImport("user32.dll", CharSet=CharSet.Ansi, ExactSpelling=true, SetLastError=true)]
        private static extern int PostMessageA(int hwnd, int wMsg, int wParam, Int32 lParam);
        public System.Text.Encoding Encode
        {
            get
            {
                return EncodeToUse;
            }
            set
            {
                EncodeToUse = value;
            }
        }
        public string BuildStr(IntPtr incomingPtr)
        {
            string returnString = string.Empty;
            if (incomingPtr != IntPtr.Zero)
            {
                // The cast keeps only the low 8 bits, so the marker bit set by the sender drops
                // away: 0x141 becomes 0x41, which is 'A'.
                buffList.Add((byte)(int)incomingPtr);
                return returnString;
            }
            byte[] buffArray = new byte[buffList.Count];

            for (int i = 0; i < buffList.Count; i++)
            {
                buffArray[i] = (byte)buffList[i];
            }

            buffList.Clear();

            // Only UTF8, Unicode and ASCII are used as set; any other encoding assigned through
            // Encode decodes with Encoding.Default instead.
            if (EncodeToUse == System.Text.Encoding.UTF8)
            {
                returnString = System.Text.Encoding.UTF8.GetString(buffArray);
            }
            else if (EncodeToUse == System.Text.Encoding.Unicode)
            {
                returnString = System.Text.Encoding.Unicode.GetString(buffArray);
            }
            else if (EncodeToUse == System.Text.Encoding.ASCII)
            {
                returnString = System.Text.Encoding.ASCII.GetString(buffArray);
            }
            else
            {
                returnString = System.Text.Encoding.Default.GetString(buffArray);
            }
            return returnString;
        }
		public void PostString(int a_hWnd, int a_wMsg, int a_wParam, string a_lParam)
		{
			m_hWnd = a_hWnd;
			m_wMsg = a_wMsg;
			m_wParam = a_wParam;
			strOut = a_lParam;

			ThreadStart funcPtr = new ThreadStart(delegate
			{
				byte[] BytesToSend = null;

				if (EncodeToUse == System.Text.Encoding.UTF8)
				{
					BytesToSend = System.Text.Encoding.UTF8.GetBytes(strOut);
				}
				else if (EncodeToUse == System.Text.Encoding.Unicode)
				{
					BytesToSend = System.Text.Encoding.Unicode.GetBytes(strOut);
				}
				else if (EncodeToUse == System.Text.Encoding.ASCII)
				{
					BytesToSend = System.Text.Encoding.ASCII.GetBytes(strOut);
				}
				else
				{
					BytesToSend = System.Text.Encoding.Default.GetBytes(strOut);
				}

				for (int x = 0; x <= BytesToSend.Length - 1; x++)
				{
					// The byte value travels in lParam's low 8 bits, with bit 8 set so that a zero
					// byte is not taken for the end; the other arguments repeat unchanged for
					// every message.
					PostMessageA(m_hWnd, m_wMsg, m_wParam, (int)BytesToSend[x] | 0x100);
				}
				// The zero lParam tells the receiver that the string is complete.
				PostMessageA(m_hWnd, m_wMsg, m_wParam, 0);
			});
			
            Thread _thread = new Thread(funcPtr);
            // Posting runs off the calling thread, so PostString returns before the messages go
            // out.
            _thread.Start();
		}
	}
}
