/*
 * Holds per-connection settings; clsParse stores the server's hash-method byte in HashMethod.
 */
namespace SovereignDLL
{
    class ConnectionVariables
    {
        public byte HashMethod;

        public ConnectionVariables()
        {
        }
    }
}
