/*
 * Declares the session and identity state shared by every IPosClient, whose API calls all extend
 * this base: a session ID that can be fetched, refetched or set directly, plus location, terminal,
 * company and optional admin user IDs.
 */
namespace Veltator.Prisanix.ClientV2.Api
{
    public interface IPosClientBase
    {
        System.Threading.Tasks.Task<string> FetchSessionID(bool forceRefetch = false);
        System.Threading.Tasks.Task<string> FetchSessionID(Veltator.Prisanix.ClientV2.Models.Database.Registration registration);
        string SessionID { get; }
        void SetSessionID(string sessionID);
        int LocationID { get; }
        int TerminalID { get; }
        int CompanyID { get; }

        int? AdminUserID { get; }
        void SetAdminUserID(int? adminUserID);

        ClientType ClientType { get; }
    }
}
