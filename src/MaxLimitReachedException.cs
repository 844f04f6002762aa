/*
 * Exception type with no message or data, built only without arguments.
 */
using System;

public class MaxLimitReachedException:Exception
{
	public MaxLimitReachedException ()
	{
	}
}
