/*
 * Sends the user's study data to the server configured under host/userDataHandler. Each call
 * builds a form from a datatype name, the model's simple properties and any extra key/value pairs,
 * then posts it through WebUtils. Every call is synchronous except PostUserCreditAsyn, which runs
 * on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using g2.Definitions;
using Newtonsoft.Json;

namespace allatro.Common
{
    /// <summary>
    /// The user's study data on the server: each call is a POST to the userDataHandler setting, its
    /// field datatype naming the call, the model's properties as the other fields.
    /// </summary>
    public class UserDataHandle : IUserDataHandle
    {
        private readonly IDirector _director;

        public UserDataHandle(IDirector director)
        {
            _director = director;
        }

        public void PostUserCreditAsyn(UserCreditModel model)
        {
            // Fire-and-forget: the caller gets no result, and failures are only logged.
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    Post("addCredit", model);
                }
                catch (Exception ex)
                {
                    LogMgr.GetInstance().Error("Error: UserDataHandle.PostUserCreditAsyn", ex);
                }
            });
        }

        public void PostUserDynamic(UserDynamicModel model)
        {
            // Runs on the caller's thread, so any exception from the post reaches the caller.
            Post("addDynamic", model);
        }

        public UnitDetail GetUnitDetail(string unitId)
        {
            // When the reply deserializes to null (for example, an empty body), an empty
            // UnitDetail is returned instead.
            return JsonConvert.DeserializeObject<UnitDetail>(Post("getUnitDetail", null, "unitId", unitId)) ?? new UnitDetail();
        }

        public void UploadUserRecord(UserFileModel model)
        {
            Dictionary<string, string> fields = Fields("uploadUserRecord", model);
            new WebUtils().DoPost(Url, fields, model.FileItems);
        }

        public string GetPointReadId(string unitId)
        {
            return Post("getPointReadId", null, "unitId", unitId);
        }

        public string GetServerTime()
        {
            return Post("getServerTime", null);
        }

        public void UpdateUserHistory(UserHistoryModel model)
        {
            Post("updateUserHistory", model);
        }

        public int GetStudyProgress(string userName, string unitId)
        {
            // Throws if the server's reply is not a whole number.
            return int.Parse(Post("getStudyProgress", null, "userName", userName, "unitId", unitId), CultureInfo.InvariantCulture);
        }

        public string AddUserHistory(UserHistoryModel model)
        {
            return Post("addUserHistory", model);
        }

        private string Url
        {
            // The setting is read on every call, so a changed config value applies to the next
            // request.
            get { return _director.ConfigMan.GetStringByKey("userDataHandler", "host"); }
        }

        private string Post(string datatype, object model, params string[] pairs)
        {
            Dictionary<string, string> fields = Fields(datatype, model);
            // pairs is read as key, value, key, value. An odd trailing key is ignored. A key that
            // matches a model property overwrites it, so ("unitId","U1") replaces any earlier
            // unitId.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                // A null value is sent as an empty field.
                fields[pairs[i]] = pairs[i + 1] ?? string.Empty;
            }
            return new WebUtils().DoPost(Url, fields);
        }

        /// <summary>
        /// datatype and the model's simple properties (null ones left out).
        /// </summary>
        private static Dictionary<string, string> Fields(string datatype, object model)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // datatype goes in first, so a model property named datatype would replace it.
            fields["datatype"] = datatype;
            if (model != null)
            {
                foreach (PropertyInfo property in model.GetType().GetProperties())
                {
                    object value = property.GetValue(model, null);
                    // Only strings and primitives are sent, so a double such as Score goes as
                    // "87.5" and a bool as "True". Collections and other objects are skipped.
                    if (value != null && (value is string || value.GetType().IsPrimitive))
                    {
                        fields[property.Name] = Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                }
            }
            return fields;
        }
    }
}
