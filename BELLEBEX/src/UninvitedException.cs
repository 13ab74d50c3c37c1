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
        /// UninvitedException; through a plain Exception reference the base property returns
        /// the same inner exception.
        /// </summary>
        private new Exception InnerException;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public UninvitedException()
            : base("Der Zugriff auf das Netzwerk wurde verweigert. Bitte wenden Sie sich an den Administrator.",
                   new Exception("Der Zugriff auf das Netzwerk wurde verweigert. Bitte wenden Sie sich an den Administrator."))
        {
            InnerException = base.InnerException;
        }
    }
}
