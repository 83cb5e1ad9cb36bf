/*
 * Base of signed requests: the caller sets ts, then each subclass's ComputeSign fills Sign from
 * its own fields.
 */
using System;

namespace AncestryExporter.API.DTO
{
    internal interface IApiRequest
    {
        String Sign { get; set; }

        int ts { get; set; }

        void ComputeSign();
    }
    internal abstract class ApiRequest:IApiRequest
    {
       
        public abstract void ComputeSign();

        public String Sign { get; set; }
        public int ts { get; set; }
    }
}
