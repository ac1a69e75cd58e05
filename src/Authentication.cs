/*
 * Logs a user in against the server that IoC resolves under the key VehicleServer, and keeps the
 * logged-in user as static state for the whole process.
 */
using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using ClientServer;
using AlreTraUtils;

namespace SymeBex.DomainModel
{
    public static class Authentication
    {
        /// <summary>
        /// On failure it returns the server's error message and leaves CurrentUser as it was. On
        /// success it copies the id, user name and full name from ResponseLogin into a new User and
        /// replaces CurrentUser before returning a success result.
        /// </summary>
        public static async Task<AlreTraCommon.Result> Login(string username, string password)
        {
            RequestLogin request = new RequestLogin()
            {
                user_name = username,
                password = password
            };
            QueryObject qo = new QueryObject(request);
            var res_qo = await qo.Query(IoC.Get<Server>("VehicleServer"), true);

            if (!res_qo.IsSuccessed)
            {
                return new AlreTraCommon.Result(false, res_qo.ErrorMessage);
            }

            var response = res_qo.Value as ResponseLogin;
            User user = new User();
            user.Id = response.user_id;
            user.UserName = response.user_name;
            user.FullName = response.full_name;

            CurrentUser = user;

            return new AlreTraCommon.Result(true);
        }

        public static User CurrentUser { get; set; }

    }
}
