/*
 * Callback type for a received multiplayer invitation and whether to auto-accept it.
 */
namespace GooglePlayGames.BasicApi
{
	public delegate void InvitationReceivedDelegate(Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
