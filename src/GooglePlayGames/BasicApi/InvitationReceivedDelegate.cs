/*
 * Callback receiving a multiplayer invitation and a flag for auto-accept.
 */
namespace GooglePlayGames.BasicApi {
    public delegate void InvitationReceivedDelegate(Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
