/*
 * Integer result codes: -1 exception, 0 failure, 1 success.
 */
namespace Shared
{
    public class Enumerators
    {
        public enum ReturnCodes
        {
            EXCEPTION = -1,
            FAILURE = 0,
            SUCCESS = 1
        }
    }
}
