// Stand-in for Photon PUN 2 (the networking ROUNDS plays over): Photon.Pun.PhotonNetwork. ROUNDS' local
// game runs in PUN's offline mode: one machine plays every player, and no server and no room exist.
namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        /// <summary>PUN's offline mode: always on here, as in a local game.</summary>
        public static bool OfflineMode => true;

        /// <summary>Joined to a room. No server exists in this stand-in, so no room is ever joined.</summary>
        public static bool InRoom => false;
    }
}
