/*
 * Login parameters; ComputeSign hashes phone, password and timestamp with MD5 into Sign. The key
 * names, their order and the spelling "TS" are part of the hashed text.
 */
namespace AncestryExporter.API.DTO
{
    class LoginRequest:ApiRequest
    {

        public string RegisterPhone { get; set; }
        public string Password { get; set; }
      
        public override void ComputeSign()
        {
            var str = "RegisterPhone={0}&Password={1}&TS={2}";
            var signStr = string.Format(str,
                RegisterPhone,
                Password,
                ts);
            this.Sign = Util.MD5Helper.GetMD5(signStr);
        }
    }
}
