/*
 * Resource key, text and optional action; Action is filled by ResponseParameters.GetActionById,
 * not by GetAll.
 */
using System;

namespace WelleRex.Models.Communication
{
    public class ResponseParameter : ICommunicationParameter
    {       
        public string Text { get; set; }

        public string Id { get; set; }

        public string Action { get; set; }
    }
}
