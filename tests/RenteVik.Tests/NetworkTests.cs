/*
 * Checks that ProvisioningData's network details survive JSON twice: first the defaults a fresh
 * object writes through JsonSerializable, then values set by hand and written again with
 * JsonConvert.
 */
using Newtonsoft.Json;
using Xunit;
using static RenteVik.Jsonserializable;

namespace RenteVik.Tests
{
    public class NetworkTests
    {
        private static readonly JsonSerializerSettings PageSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None };

        [Fact]
        public void TheNetworkSettingsRoundTripThroughTheRootSettings()
        {
            // Serialize hands its JSON back through the ref argument, so the string starts out
            // null.
            string first = null;
            JsonSerializable<ProvisioningData>.Serialize(new ProvisioningData(), ref first);
            ProvisioningData root = JsonConvert.DeserializeObject<ProvisioningData>(first, PageSettings);
            // A new object starts with DHCP off, no prefix length and the global default
            // fingerprint.
            Assert.False(root.networkdetails.DHCP);
            Assert.Null(root.networkdetails.Subnetprefixlength);
            Assert.Equal(Global.DEFAULT_DHCP_FINGERPRINT, root.networkdetails.DHCPFingerPrint);

            root.networkdetails = new NetworkConfig { Ipaddress = "192.0.2.5", Subnetprefixlength = "24", GatewayIP = "192.0.2.1", PreferredDNS = "192.0.2.2", AlternateDNS = "192.0.2.3", DHCPFingerPrint = "FP-1" };
            root.EnableWifisync = true;
            // This second trip is indented and shows that both a wholly replaced NetworkConfig and
            // the top-level EnableWifisync flag read back.
            ProvisioningData read = JsonConvert.DeserializeObject<ProvisioningData>(JsonConvert.SerializeObject(root, Formatting.Indented), PageSettings);

            Assert.Equal("24", read.networkdetails.Subnetprefixlength);
            Assert.Equal("192.0.2.1", read.networkdetails.GatewayIP);
            Assert.Equal("FP-1", read.networkdetails.DHCPFingerPrint);
            Assert.True(read.EnableWifisync);
        }
    }
}
