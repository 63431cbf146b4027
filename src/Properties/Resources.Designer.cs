namespace Recekon.Properties {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Recekon.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   電話番号またはパスワードが正しくありません。
        /// </summary>
        internal static string LoginFail {
            get {
                return ResourceManager.GetString("LoginFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルをアップロードできませんでした。
        /// </summary>
        internal static string UploadException {
            get {
                return ResourceManager.GetString("UploadException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SIPSフォルダが見つかりませんでした。
        /// </summary>
        internal static string ScanException {
            get {
                return ResourceManager.GetString("ScanException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   このアカウントは解約されています。
        /// </summary>
        internal static string AccountTerminated {
            get {
                return ResourceManager.GetString("AccountTerminated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログインの失敗が続いたため、しばらくログインできません。
        /// </summary>
        internal static string AccountIpLocked {
            get {
                return ResourceManager.GetString("AccountIpLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サーバーに接続できません。しばらくしてからもう一度お試しください。
        /// </summary>
        internal static string ApiUnavailable {
            get {
                return ResourceManager.GetString("ApiUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログインの有効期限が切れました。もう一度ログインしてください。
        /// </summary>
        internal static string AutoLogout {
            get {
                return ResourceManager.GetString("AutoLogout", resourceCulture);
            }
        }
    }
}
