/*
 * Sign-in form that hands the phone number and password to Controller.Login and shows the messages
 * the application later sends back through ShowMessage.
 */
using Recekon.Controllers;
using Recekon.Exceptions;
using System.Windows;

namespace Recekon.Views
{
    public partial class LoginWindow : Window
    {
        private Controller controller;

        public LoginWindow(Controller controller)
        {
            InitializeComponent();
            this.controller = controller;
        }

        /// <summary>
        /// The button stays disabled until the login worker answers, through ShowMessage or
        /// LOGIN_SUCCESS.
        /// </summary>
        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                controller.Login(PhoneNumber.Text, Password.Password);
                // Reached only when Login returns. When Login throws AuthExceptions, the button
                // stays enabled and the sign-in failure text is shown instead.
                LoginButton.IsEnabled = false;
                Message.Text = "";
            }
            catch (AuthExceptions)
            {
                Message.Text = Properties.Resources.LoginFail;
            }
        }

        public void ShowMessage(string message)
        {
            LoginButton.IsEnabled = true;
            Message.Text = message;
        }
    }
}
