/*
 * Contract for types that write their own MessagePack data to a Packer.
 */
namespace LORVEVIK.Embedded.Messaging
{
using MsgPack;

    public interface IComplexSerializer
    {
        void Serialize(Packer packer);
    }
}
