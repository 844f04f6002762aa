/// <summary>Messages shown to the player and seat-name lengths.</summary>
public static class Constants
{
	/// <summary>
	/// Seat-name lengths: GetSeatBySeatNo checks a seat name's length against THREE_DIGITS, so
	/// "347" is looked up as InnerFrame/347 on triple tab 3, while any other length is found by
	/// name.
	/// </summary>
	public const int SINGLE_DIGITS = 1;
	public const int TWO_DIGITS = 2;
	public const int THREE_DIGITS = 3;

	public const string PLACE_YOUR_CHIPS = "Place your chips";
	public const string NO_MORE_PLAY = "No more play";
	public const string YOU_WIN = "You win";
	/// <summary>
	/// Also shown when a random bet could place only part of its chips.
	/// </summary>
	public const string NOT_ENOUGH_POINTS = "Not enough points";
	public const string MAX_LIMIT_REACHED = "Maximum bet limit reached";
	public const string TICKET_SAVED = "Ticket saved: ";
	/// <summary>
	/// Shown both on a bet error reply and on a not-saved reply, which also carries the new
	/// balance.
	/// </summary>
	public const string TICKET_SAVED_FAILED = "Ticket could not be saved";
	public const string TICKET_CANCEL_FAILED = "Ticket could not be cancelled";
	/// <summary>
	/// Shown when a claim reply has ticket id "0" and on a not-claimed reply.
	/// </summary>
	public const string INVALID_CLAIM = "Invalid claim";
	public const string LAST_SPIN_CANT_CLAIM = "Tickets of the current game cannot be claimed yet";
	public const string NO_RESULT = "No result yet for this ticket";
	public const string PASSWORD_CHANGED_MSG = "Password changed successfully";
	public const string PASSWORD_CHANGED_INVALID = "Password change failed: invalid password";
}

/// <summary>Imported with "using static" by WheelDC and GameDC; no member is used.</summary>
public static class GlobalConstants
{
}
