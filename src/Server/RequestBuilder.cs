/*
 * Builds one outgoing server request as a SimpleJSON object. The command string sits under key e,
 * and each AddParam call adds or replaces one key and returns the same builder so calls can chain.
 * ToString and ToSortedString wrap the object's text in square brackets.
 */
using SimpleJson;

namespace Server
{
    public class RequestBuilder
    {
        /// <summary>
        /// Set only by the constructor, so a later AddParam with key e changes the JSON but leaves
        /// this field at the original command.
        /// </summary>
        public string Command = string.Empty;
        /// <summary>
        /// WaitCommand and SingleInstance are not read anywhere in this class.
        /// </summary>
        public string WaitCommand;
        public bool SingleInstance = false;

        private JSONClass json = new JSONClass();

        private RequestBuilder()
        {
        }

        private RequestBuilder(string command, string waitCommand = null)
        {
            Command = command;
            json["e"] = command;
            WaitCommand = waitCommand;
        }

        /// <summary>
        /// Build is the only public way to create a builder, and waitCommand defaults to null.
        /// </summary>
        public static RequestBuilder Build(string command, string waitCommand = null)
        {
            return new RequestBuilder(command, waitCommand);
        }

        /// <summary>
        /// A bool goes through the node's AsBool setter instead of plain assignment, so it is
        /// stored as a JSON boolean rather than a string or number.
        /// </summary>
        public RequestBuilder AddParam(string key, bool value)
        {
            json[key].AsBool = value;
            return this;
        }

        public RequestBuilder AddParam(string key, string value)
        {
            json[key] = value;
            return this;
        }

        public RequestBuilder AddParam(string key, int value)
        {
            json[key] = value;
            return this;
        }

        public RequestBuilder AddParam(string key, long value)
        {
            json[key] = value;
            return this;
        }
        
        public RequestBuilder AddParam(string key, JSONArray value)
        {
            json[key] = value;
            return this;
        }

        public RequestBuilder AddParam(string key, JSONClass value)
        {
            json[key] = value;
            return this;
        }

        public override string ToString()
        {
            // For example, Build("act.rtu").AddParam("r", 5) yields the object holding e and r,
            // wrapped in brackets.
            return string.Format("[{0}]", json.ToString());
        }

        public string ToSortedString()
        {
            return string.Format("[{0}]", json.ToSortedString());
        }
    }
}
