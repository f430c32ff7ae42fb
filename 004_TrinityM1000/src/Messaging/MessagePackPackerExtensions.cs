using System;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging
{
    public static class MessagePackPackerExtensions
    {
        // Specialized PackPair method that ensures that the serializable
        // types are handled correctly
        public static void PackPair<T1, T2>(this Packer packer, T1 value1, T2 value2)
        {
            packer.Pack<T1>(value1);
            if (value2 == null)
            {
                packer.PackNull();
                return;
            }
            var objectType = value2.GetType();
            if (objectType == typeof(byte[]))
            {
                var packValue = value2 as byte[];
                packer.PackArray(packValue);
            }
            else if  (objectType == typeof(string[]))
            {
                var packValue = value2 as string[];
                packer.PackArray(packValue);
            }
            else if (value2 is IComplexSerializer)
            {
                // Complex type => let it serialize itself
                (value2 as IComplexSerializer).Serialize(packer);
            }
            else
            {
                // Simple Serializable type => Pack it...
                packer.Pack<T2>(value2);
            }
        }
    }
}
