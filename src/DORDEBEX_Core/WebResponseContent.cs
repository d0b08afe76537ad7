namespace DORDEBEX_Core
{
    /// <summary>
    /// The answer of every service call: Status tells whether the job was done, Message says why.
    /// </summary>
    public class WebResponseContent
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }

        public static WebResponseContent Instance => new WebResponseContent();

        public WebResponseContent OK(string message = null, object data = null)
        {
            Status = true;
            Message = message;
            Data = data;
            return this;
        }

        public WebResponseContent Error(string message)
        {
            Status = false;
            Message = message;
            return this;
        }
    }

    public class SaveModel
    {
        public Dictionary<string, object> MainData { get; set; }
    }
}
