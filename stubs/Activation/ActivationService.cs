// Stand-in for the maker's activation service, which is not available here. It always refuses:
// no code activates the connector, so it stays in demonstration mode.
namespace Activation
{
    public class ActivationAnswer
    {
        public bool Activated;
        public bool Expired;
    }

    public static class ActivationService
    {
        public static ActivationAnswer Check(string productId, string expressId, string activationCode, int licenseLevel)
        {
            return new ActivationAnswer { Activated = false, Expired = false };
        }
    }
}
