/*
 * Lists three status bar behaviours, numbered from zero in declaration order.
 */
namespace ChartboostSDK {
	public enum CBStatusBarBehavior {
		Ignore,
		RespectButtons,
		Respect
	}
}
