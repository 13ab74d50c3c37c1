using System;

namespace BELLEBEX
{
    /// <summary>
    /// Summary description for UnererlaubterZugriff.
    /// </summary>
    public class UninvitedException : System.Exception
    {
        /// <summary>
        /// This field hides Exception.InnerException only when the object is used as an
        /// UninvitedException; through a plain Exception reference the base property still returns
        /// null.
        /// </summary>
        private new Exception InnerException;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public UninvitedException()
        {
            InnerException = new Exception("Der Zugriff auf das Netzwerk wurde verweigert. Bitte wenden Sie sich an den Administrator.");
        }
    }
}
