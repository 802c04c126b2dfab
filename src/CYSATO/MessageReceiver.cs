/*
 * Sets up cross-process messaging. MessageEventArgs carries a raw window message with its wParam
 * and lParam. Register connects a MessageReceiver to Receive.ReceiveProc, so every message the
 * receiver raises through WndProc is dispatched there. RegistFormMessage is the single call that
 * builds this connection.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows.Controls;
using System.Windows.Forms;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using System.Windows.Interop;
using Microsoft.Win32.SafeHandles;
using System.Windows.Threading;
using System.IO.Ports;

namespace CYSATO
{
    public class MessageEventArgs : EventArgs
    {
        public uint Message { get; set; }
        public IntPtr wParam { get; set; }
        public IntPtr lParam { get; set; }
        public MessageEventArgs(uint message, IntPtr wparam, IntPtr lparam)
        {
            this.Message = message;
            this.wParam = wparam;
            this.lParam = lparam;
        }
    }

    
    class Register
    {
        public const int WM_COPYDATA = 0x004A;

        public const string CYSATO_CLASS = "CysaToClass";
        public const string CYSATO_NAME = "CysaToName";
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr ChangeWindowMessageFilter(uint message, uint dwFlag);
        public void RegistFormMessage()
        {
            this.receiver = new MessageReceiver(CYSATO_CLASS, CYSATO_NAME);
            // Because its constructor registers itself, this new Receive becomes the shared
            // instance if none exists yet.
            this.msg = new Receive();
            receiver.WndProc += new EventHandler<MessageEventArgs>(msg.ReceiveProc);
            // Flag 1 adds WM_COPYDATA to the process message filter, so User Interface Privilege
            // Isolation lets it through from lower-integrity processes.
            ChangeWindowMessageFilter(WM_COPYDATA, 1);
        }


        /// <summary>
        /// Held in fields so the receiver and its handler stay referenced for as long as this
        /// Register object lives.
        /// </summary>
        private MessageReceiver receiver;
        private Receive msg;
    }
	
}
