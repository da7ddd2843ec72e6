using System.Linq;
using System.Reflection;
using Xunit;

namespace RenteVik.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void EveryResourceKeyHasAValue()
        {
            var keys = typeof(Resource).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string)).Select(p => p.Name).ToList();
            Assert.Equal(538, keys.Count);
            Assert.All(keys, key => Assert.False(string.IsNullOrEmpty(Global.rmLookup.GetString(key)), key));
        }
    }
}
