/*
 * Declares a parameter with two readable and writable strings, Text and Id.
 */
using System;

namespace WelleRex.Models.Communication
{
    public interface ICommunicationParameter
    {
        String Text { get; set; }
        String Id { get; set; }
    }
}
