/*
 * DataSave holds no state, and its constructor does nothing.
 */
using Garlenor.Utility;
using Garlenor.Utility.File;

namespace WBGT_MailingSystem
{
    class DataSave
    {
        public DataSave()
        {
        }
    }
}
