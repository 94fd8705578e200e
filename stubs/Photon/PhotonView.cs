// Stand-in for Photon PUN 2 (the networking ROUNDS plays over): Photon.Pun.PhotonView — the component
// that names an object across the network by its ViewID. A view takes the next free id when it is
// added and can be found by it (PhotonView.Find) until it is destroyed. Offline, this machine owns
// every view.
using System.Collections.Generic;
using UnityEngine;

namespace Photon.Pun
{
    public class PhotonView : MonoBehaviour
    {
        private static readonly Dictionary<int, PhotonView> Views = new Dictionary<int, PhotonView>();
        private static int lastViewId;

        static PhotonView()
        {
            Stubs.Engine.Resetting += () =>
            {
                Views.Clear();
                lastViewId = 0;
            };
        }

        private int viewId;

        public int ViewID
        {
            get => viewId;
            set
            {
                if (viewId != 0 && Views.TryGetValue(viewId, out var old) && ReferenceEquals(old, this)) Views.Remove(viewId);
                viewId = value;
                if (value != 0) Views[value] = this;
            }
        }

        /// <summary>Offline (or outside a room) every view is this machine's.</summary>
        public bool IsMine => PhotonNetwork.OfflineMode || !PhotonNetwork.InRoom;

        private void Awake()
        {
            ViewID = ++lastViewId;
        }

        private void OnDestroy()
        {
            ViewID = 0;
        }

        /// <summary>The live view with this id, or null.</summary>
        public static PhotonView Find(int viewID)
        {
            return Views.TryGetValue(viewID, out var view) && view != null ? view : null;
        }
    }
}
