/*
 * Lets an object turn itself into a JSON string.
 */
namespace PelroDor.REST
{
    public interface JSONSerializable
    {
        string SerializeJSON();
    }
}
