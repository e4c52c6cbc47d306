/*
 * DataSave holds no state, and its constructor does nothing.
 */
using Garlenor.Utility;

namespace WBGT_MailingSystem
{
    class DataSave
    {
        public DataSave()
        {
        }
    }
}
