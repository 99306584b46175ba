using GooglePlayGames;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Utilities for the common types.
    /// </summary>
    public class CommonTypesUtil
    {
        /// <summary>
        /// Returns whether the result of a multiplayer operation means the operation
        /// "succeeded". Use it to check the result of a multiplayer operation:
        /// <code>
        /// MultiplayerStatus result = GetResult();
        /// if (CommonTypesUtil.StatusIsSuccess(result)) {
        ///     // The operation succeeded! Proceed.
        /// } else {
        ///     // The operation failed. Abort.
        /// }
        /// </code>
        /// </summary>
        /// <returns><c>true</c>, if its a status success, <c>false</c> otherwise.</returns>
        /// <param name="status">Status of the operation.</param>
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Any positive status value counts as success, and zero or negative counts as failure.
            // New ResponseStatus members must keep to that sign rule.
            return ((int)status > 0);
        }
    }
}
