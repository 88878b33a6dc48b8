/*
 * Contract for types converting themselves to and from byte arrays.
 */
namespace Ralvevik.BlindUtilities.ConversionUtilities {
    public interface ISerializableToBytes {
        byte[] GetBytes();
        void SetBytes(byte[] bytes);
    }
}
