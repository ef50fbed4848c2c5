// Stand-in for Photon PUN (a game server, not rebuilt): the copies of one networked object live in this
// process. An RPC runs its [PunRPC] method on every copy of the view, own included; sent via the server,
// it arrives after the call has returned, in the frame's next-frame pass. Each frame the owner's
// OnPhotonSerializeView writes a stream that its remote copies read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public struct PhotonMessageInfo { }

public class PhotonStream
{
    readonly Queue<object> data = new Queue<object>();
    public bool isWriting { get; internal set; }
    public void SendNext(object obj) => data.Enqueue(obj);
    public object ReceiveNext() => data.Dequeue();
    internal PhotonStream CopyForReading() { var s = new PhotonStream(); foreach (var o in data) s.data.Enqueue(o); return s; }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    /// <summary>True on this client's own copy.</summary>
    public bool isMine;

    internal static IEnumerable<PhotonView> Copies(int id) =>
        Host.AllObjects.SelectMany(g => g.GetComponents<PhotonView>()).Where(v => v.viewID == id);

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target.ToString().EndsWith("ViaServer")) Host.NextFrame(() => Deliver(methodName, parameters));
        else Deliver(methodName, parameters);
    }

    void Deliver(string methodName, object[] parameters)
    {
        foreach (var view in Copies(viewID).ToList())
        {
            foreach (var c in view.gameObject.GetComponents<UnityEngine.MonoBehaviour>())
            {
                var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == methodName && x.IsDefined(typeof(PunRPC), true));
                if (m == null) continue;
                try { m.Invoke(c, parameters); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            }
        }
    }

    /// <summary>Each frame: the owner writes its stream, and its remote copies of the same script read it.</summary>
    internal static void SerializeAll()
    {
        foreach (var own in Host.AllObjects.SelectMany(g => g.GetComponents<PhotonView>()).Where(v => v.isMine && v.gameObject.activeInHierarchy).ToList())
            foreach (var c in own.gameObject.GetComponents<UnityEngine.MonoBehaviour>())
            {
                var m = c.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                var stream = new PhotonStream { isWriting = true };
                m.Invoke(c, new object[] { stream, new PhotonMessageInfo() });
                foreach (var remote in Copies(own.viewID).Where(v => !v.isMine))
                {
                    var rc = remote.GetComponent(c.GetType());
                    if (rc != null) m.Invoke(rc, new object[] { stream.CopyForReading(), new PhotonMessageInfo() });
                }
            }
    }
}

public static class PhotonNetwork
{
    public static bool connected { get; private set; } = true;
    public static int reconnects { get; private set; }

    /// <summary>Destroys the networked object on every client, that is, every copy here.</summary>
    public static void Destroy(PhotonView targetView)
    {
        foreach (var v in PhotonView.Copies(targetView.viewID)) UnityEngine.Object.Destroy(v.gameObject);
    }
    public static bool Disconnect() { connected = false; Debug.Log("PhotonNetwork: disconnected"); return true; }
    public static bool Reconnect() { connected = true; reconnects++; Debug.Log("PhotonNetwork: reconnected"); return true; }
    internal static void Reset() { connected = true; reconnects = 0; }
}
