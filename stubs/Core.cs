// Stand-in for the host framework (Welririx.Core), which can't be had: only what the module calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Welririx.Core.Auditing { }
namespace Welririx.Core.Business { }
namespace Welririx.Core.Data { }
namespace Welririx.Core.Factories { }
namespace Welririx.Core.Framework { }
namespace Welririx.Core.Messages { }
namespace Welririx.Core.Process { }
namespace Welririx.Core.Queries { }
namespace Welririx.Core.Security { }
namespace Welririx.Core.Upgrade { }

namespace Welririx.Core
{
    /// <summary>
    /// Severity of an entry in a Result; every entry is an error.
    /// </summary>
    public enum ResultSeverity
    {
        Error
    }

    /// <summary>
    /// Outcome of an operation: a success while it holds no error. Joining two results with +
    /// keeps the errors of both sides.
    /// </summary>
    public class Result
    {
        private readonly List<string> m_messages = new List<string>();

        private Result()
        {
        }

        public Result(object p_source, long p_code, ResultSeverity p_severity, string p_message)
        {
            m_messages.Add(p_message);
        }

        /// <summary>
        /// A new result without errors.
        /// </summary>
        public static Result Success
        {
            get { return new Result(); }
        }

        public bool IsSuccess
        {
            get { return m_messages.Count == 0; }
        }

        /// <summary>
        /// The message of each error, in the order they were joined.
        /// </summary>
        public IList<string> Messages
        {
            get { return m_messages; }
        }

        public static Result operator +(Result p_left, Result p_right)
        {
            Result result = new Result();
            result.m_messages.AddRange(p_left.m_messages);
            result.m_messages.AddRange(p_right.m_messages);
            return result;
        }
    }

    /// <summary>
    /// The values a variable holds before anything is set.
    /// </summary>
    public static class NullDefault
    {
        public const bool BoolDefault = false;
        public static readonly string StringDefault = string.Empty;
    }

    public static class Converter
    {
        public static int CastToInt(object p_value)
        {
            return Convert.ToInt32(p_value, CultureInfo.InvariantCulture);
        }
    }
}

namespace Welririx.Core.ServerApplication
{
    /// <summary>
    /// The host application's services that the module uses.
    /// </summary>
    public static class ServerApplication
    {
        public static readonly Strings Strings = new Strings(null);
    }

    /// <summary>
    /// Reads localised strings from the string table of an owner: the resources named
    /// "Resources" in the owner's namespace and assembly.
    /// </summary>
    public class Strings
    {
        private readonly object m_owner;

        public Strings(object p_owner)
        {
            m_owner = p_owner;
        }

        public string LoadLocalString(string p_sID)
        {
            return LoadLocalString(p_sID, m_owner);
        }

        /// <summary>
        /// The string, or null when the owner's table does not hold the id.
        /// </summary>
        public string LoadLocalString(string p_sID, object p_owner)
        {
            string text = null;
            LoadLocalString(ref text, p_owner, p_sID);
            return text;
        }

        public Result LoadLocalString(ref string p_sText, object p_owner, string p_sID)
        {
            Result result = Result.Success;
            Type ownerType = p_owner.GetType();
            p_sText = new ResourceManager(ownerType.Namespace + ".Resources", ownerType.Assembly).GetString(p_sID);
            if (p_sText == null)
            {
                result += new Result(this, 0, ResultSeverity.Error, "No string " + p_sID + " for " + ownerType.Name + ".");
            }
            return result;
        }
    }
}
