/*
 * Supplies client settings as static properties. Three of them call ConfigHelper.GetConfigInt on
 * every access, and the rest return fixed values.
 */
using EVNOTRA.Common;

namespace DA
{
    public class PageBase
    {
        /// <summary>
        /// isDebugger 调接口时验证（0正常、1测试）
        /// </summary>
        public static int isDebugger
        {
            get
            {
                return EVNOTRA.Common.ConfigHelper.GetConfigInt("isDebugger", 1);
            }
        }

        /// <summary>
        /// 会员编号
        /// </summary>
        public static int baseMemId
        {
            get
            {
                // Fixed at 0 whatever the configuration holds; baseMachineId does the same, and
                // the user name and password getters return constant empty text.
                return 0;
            }
        }
        /// <summary>
        /// 客户端标志
        /// </summary>
        public static int baseTokenId
        {
            get
            {
                // Unlike isDebugger, no second argument is passed here or for SubShopId, so the
                // result depends on how GetConfigInt handles a missing key.
                return EVNOTRA.Common.ConfigHelper.GetConfigInt("LockTokenId");
            }
        }

        /// <summary>
        /// 子机号
        /// </summary>
        public static int baseSubShopId
        {
            get
            {
                return EVNOTRA.Common.ConfigHelper.GetConfigInt("SubShopId");
            }
        }
        /// <summary>
        /// 机器ID
        /// </summary>
        public static int baseMachineId
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public static string baseUserName
        {
            get
            {
                return "";
            }
        }
        /// <summary>
        /// 密码
        /// </summary>
        public static string baseUserPwd
        {
            get
            {
                return "";
            }
        }

    }
}
