/*
 * Six print-job kinds, numbered 0 to 5 in declaration order.
 */
namespace PrinterComponents
{
	public enum PrintType { BETSAVED, CANCEL, CLAIM, AUTO_CLAIM, ALL_CLAIM, REPRINT }
}
