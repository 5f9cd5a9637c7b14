/*
 * Plain enumerations with no behaviour, holding the fixed choices for themes, urgency, touch,
 * scroll, keyboard, notification, navigation icon, page and popup states.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
	public enum Theme
	{
		Light = 0,
		Gray = 1,
		Dark = 2,
		Transparent = 3,
		NeueHelveticaforZaraCnWhiteBackTransparent = 4,
		NeueHelveticaforZaraCnBlackBackTransparent = 5
	}

	/// <summary>
	/// Integer order does not follow importance: very_important is 1 and important is 2, so compare
	/// members by name, not by value.
	/// </summary>
	public enum JournalUrgency
	{
		interest = 0,
		very_important = 1,
		important = 2,
		viewed = 3
	}

	public enum TouchAction
	{
		Up,
		Down
	}

	// Define the possible states of scrolling
	public enum ScrollState
	{
		Fling,
		Idle,
		TouchScroll
	}
    
    public enum TimeSinceFormat
    {
		Standard,
		OnlyNumbers
	}

	public enum TypeActionNotification
	{
		SITE_NOTIFICATION,
		FOLLOW,
		LIKE,
		MENTION,
		CONTENT,
		COMMENT
	}

	public enum TypeIconNavigationBar
	{
		DEFAULT,
		MENU,
		BACK,
		FILTER,
		CLOSE,
		HIDE
	}

	public enum TypePage
	{
        INET,
        TABLON
	}

	public enum TypePopupEnum
	{
		WARNING,
		INFO,
		ERROR
	}

    public enum KeyboardStatus
    {
        Opened,
        Closed,
        Opening,
        Closing
    }
}
