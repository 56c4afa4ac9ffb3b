/*
 * Checks that DefaultSerializer refuses a ConfigurationResponse whose configs hold an object of a
 * subtype it does not expect. It throws InvalidOperationException, and the message names that
 * type.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Api.Configuration;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Network;
using Apocalypse.Services.Network;
using Xunit;

namespace Apocalypse.Tests.Network
{
    public class SerializerTests
    {
        /// <summary>
        /// A private subtype with no members, used only so that the serializer meets a type it does
        /// not know.
        /// </summary>
        private class ExtendedArmorConfig : ArmorConfig
        {
        }

        private readonly DefaultSerializer _serializer = new DefaultSerializer();

        [Fact]
        public void UnexpectedSubtypeIsRefused()
        {
            var response = new ConfigurationResponse
            {
                Configs = new Dictionary<string, ATransportObject> { { "armor", new ExtendedArmorConfig { Id = "Armor_Zero" } } }
            };

            // The call is made with ATransportObject as the type argument, so the failure comes
            // from the nested config and not from the response itself.
            var error = Assert.Throws<InvalidOperationException>(() => _serializer.Serialize<ATransportObject>(response));
            Assert.Contains(nameof(ExtendedArmorConfig), error.Message);
        }
    }
}
