/*
 * Checks that a licence protector with no successful activation reads as expired. Both Activate
 * overloads throw EnvironmentException, Deactivate reports failure through its return value, and
 * the licence type is still Expired afterwards.
 */
using MessageCenter.License;
using MessageCenter.Utils;
using Xunit;

namespace MessageExport.Tests.MessageCenter
{
    public class LicenseTests
    {
        [Fact]
        public void RefusingLicenceServerLeavesTheLicenceExpired()
        {
            QLM5LicProtector protector = new QLM5LicProtector();
            Assert.Equal(LicType.Expired, protector.License());
            Assert.Throws<EnvironmentException>(() => protector.Activate("ME-1234-5678"));
            Assert.Throws<EnvironmentException>(() => protector.Activate("ME-1234-5678", protector.PcId()));
            string message;
            Assert.False(protector.Deactivate(out message));
            Assert.Equal(LicType.Expired, protector.License());
        }
    }
}
