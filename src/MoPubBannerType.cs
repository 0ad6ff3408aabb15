/*
 * Four banner sizes, each named by its width by height.
 */
using UnityEngine;

public enum MoPubBannerType
{
    Size320x50,
    Size300x250,
    Size728x90,
    Size160x600
}
