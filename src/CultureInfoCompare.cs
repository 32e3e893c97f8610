/*
 * Compares strings with a given culture's CompareInfo and options, serving as both the generic and
 * the non-generic comparer.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;


public class CultureInfoCompare : IComparer, IComparer<string>   
{
	CultureInfo _compareInfo;
	CompareOptions _compareOptions;

	public CultureInfoCompare( CultureInfo culture, CompareOptions options )
	{
		_compareInfo   = culture;
		_compareOptions = options;
	}

	#region IComparer<string> メンバ

	public int Compare( string x, string y )
	{
		return _compareInfo.CompareInfo.Compare( x, y, _compareOptions );
	}

	/// <summary>
	/// Objects are compared by their ToString text, so a null argument throws.
	/// </summary>
	public int Compare( Object x, Object y )
	{
		return Compare( x.ToString(), y.ToString() );
	}

	#endregion
}
