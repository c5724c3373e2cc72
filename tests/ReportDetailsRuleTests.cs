/*
 * Checks the address rule on its own. It accepts a dotted domain or a bracketed IP address after
 * the at sign, and it rejects a bare host name, a missing at sign, a space, or a final label that
 * ends in a digit.
 */
using Xunit;

namespace SelvoVan.EmailConfigurationControl.Tests
{
    public class ReportDetailsRuleTests
    {
        [Fact]
        public void IsValidEmailAddress_accepts_dotted_domains_and_bracketed_addresses_only()
        {
            Assert.True(ReportDetailsControl.IsValidEmailAddress("ops.team-1@mail.example.com"));
            Assert.True(ReportDetailsControl.IsValidEmailAddress("a_b@[10.0.0.1]"));
            Assert.False(ReportDetailsControl.IsValidEmailAddress("ops@localhost"));
            Assert.False(ReportDetailsControl.IsValidEmailAddress("ops.example.com"));
            Assert.False(ReportDetailsControl.IsValidEmailAddress("o ps@example.com"));
            Assert.False(ReportDetailsControl.IsValidEmailAddress("ops@example.museum1"));
        }
    }
}
