/*
 * Target platform of a device, serialized by name on Device.
 */
namespace PushManager.Data {
    public enum os {
        iOS,
        android
    }
}
