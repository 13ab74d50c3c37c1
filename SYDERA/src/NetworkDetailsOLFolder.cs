/*
 * Wraps the first-column text of one OL folder ListView row as a bindable object for the OL
 * report's folder dataset.
 */
namespace SYDERA
{
    class NetworkDetailsOLFolder
    {
        private string olFolder;

        public NetworkDetailsOLFolder(string folder)
        {
            olFolder = folder;
        }

        public string networkDetailsOLFolder
        {
            get
            {
                return this.olFolder;
            }
            set
            {
                this.olFolder = value;
            }
        }
    }
}
