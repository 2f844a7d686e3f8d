/*
 * Error codes that an ad impression can report when it fails.
 */
using UnityEngine;

namespace ChartboostSDK {
public enum CBImpressionError  {
    Internal,
    InternetUnavailable,
    TooManyConnections,
    WrongOrientation,
    FirstSessionInterstitialsDisabled,
    NetworkFailure,
    NoAdFound,
    /// <summary>
    /// Set to 8 on purpose, so no member has the value 7 and the members after it continue from 9.
    /// </summary>
    ImpressionAlreadyVisible = 8,
    NoHostActivity,
    UserCancellation,
    InvalidLocation,
    VideoUnAvailable,
    VideoIdMissing,
    ErrorPlayingVideo,
    InvalidResponse,
    AssetsDownloadFailure,
    ErrorCreatingView,
    ErrorDisplayingView
}

}
