/*
 * Exception that carries a list of response parameters to the catcher; the parameterless
 * constructor leaves ResponseParameters null, and neither constructor sets Message.
 */
using System;
using System.Collections.Generic;

namespace WelleRex.Models.Communication
{
    public class ResponseParameterFoundException : Exception
    {
        public ResponseParameterFoundException() : base()
        { }

        public ResponseParameterFoundException(List<ResponseParameter> responseParameters)
        {
            ResponseParameters = responseParameters;
        }

        public List<ResponseParameter> ResponseParameters { get; set; }
    }
}
