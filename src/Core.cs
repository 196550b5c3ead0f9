/*
 * Declares two global enums, one for app distribution variants and one for car classes A through
 * E.
 */
using UnityEngine;

	public enum AppType
	{
		GooglePlay_iOsFree,
		Amazon_iOsFull,
	}
	public enum CarType{
		A,B,C,D,E,
	}
