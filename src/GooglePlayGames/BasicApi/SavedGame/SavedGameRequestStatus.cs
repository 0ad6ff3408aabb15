/*
 * Request result codes: 1 means success and each negative value names an error.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
    public enum SavedGameRequestStatus
    {
        Success = 1,
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4,
    }
}
