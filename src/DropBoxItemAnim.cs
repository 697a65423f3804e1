/*
 * Two drop box item animations: ItemGet, the zero default, and ItemNotGet.
 */
using UnityEngine;

public enum DropBoxItemAnim
{
	ItemGet,
	ItemNotGet
}
