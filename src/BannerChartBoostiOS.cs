/*
 * Adds nothing to BANNER; every call runs the base class defaults.
 */
using UnityEngine;

public class BannerChartBoostiOS : BANNER
{
}
