/*
 * Checks that SharedResources.Cmd2Jstr turns a star-separated request string into a JSON request
 * body, and that Jstr2Cmd reads a value out of a JSON reply by a dot-separated path.
 */
using ASCOM.Giotto;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class SerialProtocolTests
    {
        [Fact]
        public void RequestsAreBuiltAndRepliesReadByPath()
        {
            // A bare verb with no path comes out in a single-quoted form, unlike the double-quoted
            // bodies built for full paths.
            Assert.Equal("{'req':{'get': ''}}", SharedResources.Cmd2Jstr("get"));
            Assert.Equal("{\"req\":{\"get\":{\"MOT1\":{\"POSITION\":\"\"}}}}", SharedResources.Cmd2Jstr("get*MOT1*POSITION"));
            // Numeric set values are written unquoted, while get and cmd paths end in an empty
            // string.
            Assert.Equal("{\"req\":{\"set\":{\"MOT1\":{\"POSITION\":100}}}}", SharedResources.Cmd2Jstr("set*MOT1*POSITION*100"));
            Assert.Equal("{\"req\":{\"cmd\":{\"MOT1\":{\"MOT_STOP\":\"\"}}}}", SharedResources.Cmd2Jstr("cmd*MOT1*MOT_STOP"));
            Assert.Equal("{\"req\":{\"cmd\":{\"DIMLEDS\":\"off\"}}}", SharedResources.Cmd2Jstr("cmd*DIMLEDS*off"));

            string reply = "{\"res\":{\"get\":{\"MOT1\":{\"POSITION\":42,\"STATUS\":{\"MST\":\"cstspeed\"}}}}}";
            Assert.Equal("42", SharedResources.Jstr2Cmd(reply, "get.MOT1.POSITION"));
            // Values read from a reply come back upper-cased, so "cstspeed" is returned as
            // "CSTSPEED".
            Assert.Equal("CSTSPEED", SharedResources.Jstr2Cmd(reply, "get.MOT1.STATUS.MST"));
            // A path missing from the reply and a reply that is not JSON both give ERR rather than
            // throwing.
            Assert.Equal(SharedResources.ERR, SharedResources.Jstr2Cmd(reply, "get.MODNAME"));
            Assert.Equal(SharedResources.ERR, SharedResources.Jstr2Cmd("ERR unknown request", "get.MODNAME"));
        }
    }
}
