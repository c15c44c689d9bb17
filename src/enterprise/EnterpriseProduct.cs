/*
 * Fixes the traits IProduct.instance() serves: enterprise true, isXJNew and useGIF false, name
 * PPT课程助手 and ID "2", which also names the registry subkey in Setting.
 */
namespace XJPowerPoint.enterprise
{
    /// <summary>
    /// 企业版：成员登录后选择所属企业，课程保存在企业空间。
    /// </summary>
    class EnterpriseProduct : IProduct
    {
        public override bool isEnterprise()
        {
            return true;
        }

        public override bool isXJNew()
        {
            return false;
        }

        public override bool useGIF()
        {
            return false;
        }

        public override string prductName()
        {
            return "PPT课程助手";
        }

        public override string producetID()
        {
            return "2";
        }
    }
}
