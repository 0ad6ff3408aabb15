/*
 * Signature taking an id, a progress value, and a bool-result callback.
 */
using System;

namespace GooglePlayGames
{
    delegate void ReportProgress(string id, double progress,
                                 Action<bool> callback);
}
