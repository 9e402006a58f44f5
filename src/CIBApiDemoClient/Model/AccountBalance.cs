/*
 * Holds an account's available and current balance as two settable double values.
 */
namespace CIBApiDemoClient.Model
{
    public class AccountBalance
    {
        public double AvailableBalance { get; set; }

        public double CurrentBalance { get; set; }
    }
}
