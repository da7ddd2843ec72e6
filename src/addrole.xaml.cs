/*
 * A WPF dialog lets the user enter or edit a role name and SID, then passes them as a Role to a
 * callback supplied by the caller. The caller prefills roleName and SID before the window loads,
 * and edits to the SID box update a pending-changes flag. When the window closes with unsaved
 * changes, the user is asked to confirm. Only if the close goes ahead is the main window's blur
 * effect turned off.
 */
using RenteVik.Interface;
using RenteVik.Repository;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace RenteVik
{
	/// <summary>
	/// Interaction logic for addrole.xaml
	/// </summary>
	public partial class AddRole : Window
	{
		/// <summary>
		/// Receives the built Role on a successful add; it stays null when the parameterless
		/// constructor is used.
		/// </summary>
		private Action<Role> fnAddRole = null;
		/// <summary>
		/// Set by CheckingChanges and read in Window_Closing to decide whether to warn about
		/// pending changes.
		/// </summary>
		private bool isinputsChanged;
		/// <summary>
		/// Set once the callback has taken the role, so the close that follows skips the
		/// pending-changes prompt.
		/// </summary>
		private bool isdataSaved;
		private IUtilityRepository utilityRepository;

		/// <summary>
		/// The caller sets these before the window loads; Window_Loaded copies them into the text
		/// boxes, and edit mode compares against them.
		/// </summary>
		public string roleName = string.Empty;
		public string SID = string.Empty;
		
		public AddRole()
		{
			InitializeComponent();
			utilityRepository = new UtilityRepository();
			// Escape closes through Close, so it still passes through the Window_Closing prompt.
			PreviewKeyDown += new KeyEventHandler(HandleEsc);
			SetTaborder();
			Resourcesettings();
		}

		private void HandleEsc(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Resource settings
		/// </summary>
		private void Resourcesettings()
		{
			this.Title = Global.rmLookup.GetString("Title_addrole");
			lblrolename.Content = Global.rmLookup.GetString("lblrolename");
			txtrolename.ToolTip = Global.rmLookup.GetString("tt_txtrolename");
			lblsid.Content = Global.rmLookup.GetString("lblsid");
			txtsid.ToolTip = Global.rmLookup.GetString("tt_txtsid");
			btnaddrole.Text = Global.rmLookup.GetString("btnaddrole");
			addrole.ToolTip = Global.rmLookup.GetString("tt_addrole");
		}

		private void SetTaborder()
		{
			txtrolename.TabIndex = 1;
			txtrolename.IsTabStop = true;
			txtsid.TabIndex = 2;
			txtsid.IsTabStop = true;
			addrole.TabIndex = 3;
			addrole.IsTabStop = true;
		}

		public AddRole(Action<Role> addrole)
		{
			InitializeComponent();
			this.fnAddRole = addrole;
			utilityRepository = new UtilityRepository();
			PreviewKeyDown += new KeyEventHandler(HandleEsc);
			SetTaborder();
			Resourcesettings();
		}

		/// <summary>
		/// CheckingChanges Method
		/// </summary>
		private void CheckingChanges()
		{
			try
			{
				// When the button reads "Add", any non-empty box counts as a change; otherwise a
				// change means either box differs from the preloaded values. For example, with
				// roleName "Admin" and SID "S1", editing the SID to "S2" sets the flag to true.
				if (btnaddrole.Text == "Add")
				{
					if (txtrolename.Text.Length > 0)
					{
						isinputsChanged = true;
					}
					else
					{
						isinputsChanged = false;
						if (txtsid.Text.Length > 0)
						{
							isinputsChanged = true;
						}
						else
						{
							isinputsChanged = false;
						}
					}
				}
				else
				{
					if (!roleName.Equals(txtrolename.Text))
					{
						isinputsChanged = true;
					}
					else
					{
						isinputsChanged = false;
						if (!SID.Equals(txtsid.Text))
						{
							isinputsChanged = true;
						}
						else
						{
							isinputsChanged = false;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.WriteExceptionLog("Exception :" + ex.Message);
			}
		}

		// Click event to close the popup
		private void cancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Click event to add the new role
		/// </summary>
		private void addrole_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (ValidateRole())
				{
					// Mode is "Insert" when the button text is "Add" and "Edit" otherwise; the
					// initializer assigns the same values the constructor receives.
					Role _role = new Role(txtrolename.Text, true, txtsid.Text, null, btnaddrole.Text == "Add" ? "Insert" : "Edit", null)
					{
						Rolename = txtrolename.Text,
						SID = txtsid.Text,
						Editmode = btnaddrole.Text == "Add" ? "Insert" : "Edit",
					};
					// isdataSaved is set after the callback returns but before Close, so
					// Window_Closing does not prompt; if the callback throws, the exception is
					// logged and the window stays open.
					fnAddRole(_role);
					isdataSaved = true;
					this.Close();
				}
			}
			catch (Exception ex)
			{
				Log.WriteExceptionLog("Exception :" + ex.Message);
			}
		}

		/// <summary>
		/// ValidateRole
		/// </summary>
		private bool ValidateRole()
		{
			bool isInputValid = true;
			try
			{
				// Only the role name is required; an empty SID passes validation.
				if (txtrolename.Text.Equals(string.Empty))
				{
					lblrolenamewarning.Visibility = Visibility.Visible;
					lblrolenamewarning.Content = Global.rmLookup.GetString("error_RoleEmpty");
					txtrolename.BorderBrush = Brushes.Red;
					isInputValid = false;
				}
				else
				{
					lblrolenamewarning.Visibility = Visibility.Collapsed;
					txtrolename.BorderBrush = Brushes.Silver;
				}
			}
			catch (Exception ex)
			{
				Log.WriteExceptionLog("Exception :" + ex.Message);
			}
			return isInputValid;
		}

		/// <summary>
		/// Loads the info
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			txtrolename.Text = roleName;
			txtsid.Text = SID;
		}

		private MessageBoxResult ShowMessage()
		{
			string ms = Global.rmLookup.GetString("war_Pendingchanges");
			MessageBoxButton button = MessageBoxButton.OKCancel;
			MessageBoxImage image = MessageBoxImage.Warning;
			// Cancel is the default result, so dismissing the box keeps the window open.
			return MessageBox.Show(this, ms, Global.APPNAME, button, image, MessageBoxResult.Cancel);
		}

		/// <summary>
		/// window closing
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if (isinputsChanged && !isdataSaved)
				{
					MessageBoxResult messageboxresult = ShowMessage();
					if (messageboxresult.Equals(MessageBoxResult.Cancel))
					{
						// Cancelling here also skips the blur reset below, leaving the main window
						// blurred while the dialog remains.
						e.Cancel = true;
					}
				}
			}
			catch (Exception ex)
			{
				Log.WriteExceptionLog("Exception :" + ex.Message);
			}
			if (!e.Cancel)
			{
				utilityRepository.DisableblureffectonMainwindow();
			}
		}

		private void txtsid_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			// Re-evaluates pending changes after each edit of the SID box.
			CheckingChanges();
		}
	}
}
