using System.Runtime.InteropServices;
using System.Security.Principal;

namespace TestScenarios 
{
    /// <summary>
    /// Runs code as another Windows account; the returned context must be passed to
    /// ResetImpersonateUser to switch back.
    /// </summary>
    public static class ImpersonateUserUtil
    {
        // obtains user token
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(string pszUsername, string pszDomain, string pszPassword,
                        int dwLogonType, int dwLogonProvider, ref System.IntPtr phToken);

        // closes open handles returned by LogonUser
        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public extern static bool CloseHandle(System.IntPtr handle);

        // creates duplicate token handle
        [DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public extern static bool DuplicateToken(System.IntPtr ExistingTokenHandle, int SECURITY_IMPERSONATION_LEVEL, ref System.IntPtr DuplicateTokenHandle);

        /// <summary>
        /// Impersonates given user
        /// </summary>
        /// <param name="sUsername">Username</param>
        /// <param name="sDomain">Domain</param>
        /// <param name="sPassword">Password</param>
        public static WindowsImpersonationContext ImpersonateUser(string sUsername, string sDomain, string sPassword)
        {
            System.IntPtr token = new System.IntPtr(0);
            System.IntPtr tokenDuplicate = new System.IntPtr(0);

            token = System.IntPtr.Zero;
            tokenDuplicate = System.IntPtr.Zero;

            // An empty domain means a local account on this machine.
            if (sDomain == "") sDomain = System.Environment.MachineName;

            try
            {
                string log = null;

                // The impersonation level value 2 is passed as the logon type here; a failure is
                // only noted in log and the code goes on.
                if (LogonUser(sUsername, sDomain, sPassword, (int)SECURITY_IMPERSONATION_LEVEL.SecurityImpersonation, 0, ref token) == false)
                {
                    int dError = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    log += "LogonUser() failed with error code: " + dError + "\r\n";
                }

                log += "Before impersonation: " + System.Security.Principal.WindowsIdentity.GetCurrent().Name + "\r\n";

                // On logon failure token is still zero, so this call fails and the method returns
                // null.
                bool retVal = DuplicateToken(token, (int)SECURITY_IMPERSONATION_LEVEL.SecurityImpersonation, ref tokenDuplicate);  //This method is used when the intent is to copy an existing token. 

                if (false == retVal)
                {
                    int ErrorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    CloseHandle(token);
                    token = System.IntPtr.Zero;

                    log += "DuplicateToken() failed with error code: " + ErrorCode + "\r\n";
                    // Callers must handle null, as no exception is raised for a failed logon.
                    return null;
                }
                else
                {
                    WindowsIdentity wi = new WindowsIdentity(tokenDuplicate);
                    // The identity holds its own copy of the token, which lets the finally block
                    // close both handles after impersonation starts.
                    var impersonatedUser = wi.Impersonate();

                    log += "After impersonation: " + System.Security.Principal.WindowsIdentity.GetCurrent().Name + "\r\n";
                    return impersonatedUser;
                }

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Handles are closed on every path, including the successful one.
                if (token != System.IntPtr.Zero)    //Close it if it is not zero. Looks for a handle to the object with aim to close it. 
                    CloseHandle(token);   //closes the instance of the object if,only if, the token is NOT null.

                if (tokenDuplicate != System.IntPtr.Zero)
                    CloseHandle(tokenDuplicate);

            }
        }

        /// <summary>
        /// Reset impersonated user back to normal state
        /// </summary>
        /// <param name="userInformation">impersonated user</param>
        public static void ResetImpersonateUser(WindowsImpersonationContext userInformation)
        {
            // Throws on null, so a null result from ImpersonateUser must not be passed here.
            userInformation.Undo();
        }

        /// <summary>
        /// Enum for SECURITY_IMPERSONATION_LEVEL
        /// </summary>
        public enum SECURITY_IMPERSONATION_LEVEL : int
        {
            /// <summary>
            /// Values follow the Windows SECURITY_IMPERSONATION_LEVEL enumeration, so they must not
            /// be renumbered.
            /// </summary>
            SecurityAnonymous = 0,
            SecurityIdentification = 1,
            SecurityImpersonation = 2,
            SecurityDelegation = 3
        }
    }
}
