/*
 * Exposes the per-edition limits on OL and FS folders, peers and networks as read-only properties.
 * Each property forwards to the wrapped SNEdition, which can be swapped through Edition so that
 * the limits follow it.
 */
namespace BELLEBEX
{
    public class LicenseRestrictions
    {
        BELDADEX.SNEdition m_Edition;

        /// <summary>
        /// Leaves m_Edition at its default until Edition is assigned; the Max properties read
        /// whatever edition is held at the time of the call.
        /// </summary>
        public LicenseRestrictions()
        { }

        public LicenseRestrictions(BELDADEX.SNEdition ed)
        {
            m_Edition = ed;
        }

        public int MaxOLFolders
        {
            get
            {
                return m_Edition.MaxCountOfOLFolders;
            }
        }

        public int MaxOLPeers
        {
            get
            {
                return m_Edition.MaxCountOfOLPeers;
            }
        }

        public int MaxOLNetworks
        {
            get
            {
                return m_Edition.MaxCountOfOLNetworks;
            }
        }

        public int MaxFSFolders
        {
            get
            {
                return m_Edition.MaxCountOfFSFolders;
            }
        }

        public int MaxFSPeers
        {
            get
            {
                return m_Edition.MaxCountOfFSPeers;
            }
        }

        public int MaxFSNetworks
        {
            get
            {
                return m_Edition.MaxCountOfFSNetworks;
            }
        }

        public BELDADEX.SNEdition Edition
        {
            get
            {
                return m_Edition;
            }
            set
            {
                m_Edition = value;
            }
        }
    }
}
