/*
 * Abstract hooks for Brsp events; a subclass must override every one, and each is passed the Brsp
 * instance that raised it so its state can be read.
 */
namespace JalsaBex.AppCode
{
    public abstract class BrspCallback {
    public abstract void onConnectionStateChanged(Brsp obj);
    public abstract void onSendingStateChanged(Brsp obj);
    public abstract void onDataReceived(Brsp obj);
    public abstract void onError(Brsp obj, System.Exception e);
    public abstract void onBrspModeChanged(Brsp obj);
    public abstract void onRssiUpdate(Brsp obj);
    public abstract void onBrspStateChanged(Brsp obj);
  }
}
