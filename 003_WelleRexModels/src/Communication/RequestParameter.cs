/*
 * Plain data holder that pairs a request resource key (Id) with its text.
 */
namespace WelleRex.Models.Communication
{
    public class RequestParameter : ICommunicationParameter
    {
        public string Id { get; set; }

        public string Text { get; set; }

        public RequestParameter()
        {

        }
    }
}
