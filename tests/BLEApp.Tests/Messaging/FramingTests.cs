/*
 * Builds S1000 frames from messages and parses them back, checking that a command and a macro
 * configuration survive the round trip. It also checks that unknown macro types keep their codes,
 * that SerialDataParser rebuilds a frame delivered in pieces, and how a damaged byte is handled.
 * Frame and AssertSame are shared by the tests so that every path is compared against the same
 * sample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVEVIK.Embedded.Common;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Commands;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;
using LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro;
using Xunit;

namespace BLEApp.Tests.Messaging
{
    public class FramingTests
    {
        /// <summary>
        /// Messages are added in order, and AddLastMessage closes the collection before it is
        /// turned into bytes.
        /// </summary>
        private static byte[] Frame(params MessageDataBase[] messages)
        {
            var collection = S1000MessageCollection.Construct();
            foreach (var message in messages)
            {
                collection.Add(message);
            }
            collection.AddLastMessage();
            return collection.ToArray();
        }

        private static (ArmAreaCommand, MacroConfiguration) Sample()
        {
            var arm = new ArmAreaCommand(3, false, true);
            var macro = new MacroConfiguration { LogicalId = 7, Enabled = true };
            macro.ConditionList.Add(new ConditionAreaHasAnyActiveInput(MacroConditionType.AreaHasAnyActivePirInput) { Areas = 5, Category = InputCategoryType.Pir });
            macro.ActionList.Add(new ActionActivateOutput { LogicalId = 4, Duration = 30 });
            return (arm, macro);
        }

        /// <summary>
        /// Expects exactly the two sample messages, the command first.
        /// </summary>
        private static void AssertSame(ArmAreaCommand arm, MacroConfiguration macro, IList<MessageDataBase> received)
        {
            Assert.Equal(2, received.Count);
            var armBack = Assert.IsType<ArmAreaCommand>(received[0]);
            Assert.Equal(arm.CommandId, armBack.CommandId);
            Assert.Equal(arm.Areas, armBack.Areas);
            Assert.False(armBack.Force);
            Assert.True(armBack.ArmWithDelay);
            // Timestamps come back truncated to whole seconds; for example, 12:00:00.750 arrives
            // as 12:00:00.
            Assert.Equal(arm.Timestamp.AddTicks(-(arm.Timestamp.Ticks % TimeSpan.TicksPerSecond)), armBack.Timestamp);

            var macroBack = Assert.IsType<MacroConfiguration>(received[1]);
            Assert.Equal(macro.ConfigurationId, macroBack.ConfigurationId);
            Assert.Equal(7, macroBack.LogicalId);
            Assert.True(macroBack.Enabled);
            var condition = Assert.IsType<ConditionAreaHasAnyActiveInput>(Assert.Single(macroBack.ConditionList));
            Assert.Equal(MacroConditionType.AreaHasAnyActivePirInput, condition.Type);
            Assert.Equal(5, condition.Areas);
            Assert.Equal(InputCategoryType.Pir, condition.Category);
            var action = Assert.IsType<ActionActivateOutput>(Assert.Single(macroBack.ActionList));
            Assert.Equal(4, action.LogicalId);
            Assert.Equal(30, action.Duration);
        }

        [Fact]
        public void CommandAndMacroConfigurationComeBackFromTheirFrames()
        {
            var (arm, macro) = Sample();

            var received = S1000MessageCollection.Parse(Frame(arm, macro)).GetMessages().ToList();

            AssertSame(arm, macro, received);
        }

        [Fact]
        public void UnknownMacroActionsAndConditionsKeepTheirTypesWhenSentOnAgain()
        {
            var macro = new MacroConfiguration { LogicalId = 8 };
            // The unknown condition and action carry only raw type codes, which are framed,
            // parsed, framed again and parsed once more.
            macro.ConditionList.Add(new ConditionUnknown(0xB001));
            macro.ActionList.Add(new ActionUnknown(0x2001));

            var received = (MacroConfiguration)S1000MessageCollection.Parse(Frame(macro)).GetMessages().Single();
            var sentOn = (MacroConfiguration)S1000MessageCollection.Parse(Frame(received)).GetMessages().Single();

            Assert.Equal((MacroConditionType)0xB001, Assert.IsType<ConditionUnknown>(Assert.Single(sentOn.ConditionList)).Type);
            Assert.Equal((MacroActionType)0x2001, Assert.IsType<ActionUnknown>(Assert.Single(sentOn.ActionList)).Type);
        }

        [Fact]
        public void SerialDataParserPutsAStreamCutIntoPiecesBackTogether()
        {
            var (arm, macro) = Sample();
            var bytes = Frame(arm, macro);
            var parser = new SerialDataParser();
            var received = new List<MessageDataBase>();
            parser.DataReceived += (sender, e) => received.Add(MessageDataBase.Deserialize(e.Data));

            // Groups the bytes by index divided by 5, giving five-byte pieces and a shorter last
            // piece; for example, 23 bytes become 5, 5, 5, 5 and 3.
            foreach (var piece in bytes.Select((b, i) => new { b, i }).GroupBy(x => x.i / 5, x => x.b))
            {
                parser.ProcessControlerMessage(piece.ToArray());
            }

            AssertSame(arm, macro, received);
        }

        [Fact]
        public void FrameWithCorruptedCrcIsRejected()
        {
            var (arm, macro) = Sample();
            var bytes = Frame(arm, macro);
            // Inverts every bit of the byte at offset 12.
            bytes[12] ^= 0xFF;

            // ToList makes the parse read the whole message sequence, where the damaged frame must
            // throw.
            Assert.Throws<S1000MessageCollectionException>(() => S1000MessageCollection.Parse(bytes).GetMessages().ToList());

            var parser = new SerialDataParser();
            var payloads = 0;
            parser.DataReceived += (sender, e) => payloads++;
            parser.ProcessControlerMessage(bytes);
            // SerialDataParser still passes the damaged frame on as one payload; only the
            // collection parse rejects it.
            Assert.Equal(1, payloads);
        }
    }
}
