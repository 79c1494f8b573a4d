/*
 * Declares six fixed icon choices for notifications in this namespace.
 */
namespace com.suitsandbits.android.Notific8;

public enum NotificationIcon
{
	Bell,
	Clock,
	Event,
	Heart,
	Message,
	Star
}
