/*
 * Decides whether to show the registration dialog and stores the user's choice back into
 * ProductInfo. Register() skips demo, beta and trial builds and then calls Register(true). That
 * shows the dialog only when the product is neither registered nor marked never-register, and
 * either no readable reminder date is stored or that date has passed. Register(false) shows it
 * regardless.
 */
using System;
using AlreRo.Products.MapCruiser.Dialogs;
using AlreRo.Common.Fundamental.Foundation;
using System.Windows.Forms;

namespace AlreRo.Application
{
 public class ProductRegistrar
 {
  public ProductRegistrar()
  {
  }

  public void Register()
  {
   // Don't register demo, beta or trial mode
   if(ProductInfo.IsDemo || ProductInfo.IsBeta || ProductInfo.IsTrial)
    return;

   Register(true);
  }

  public void Register(bool checkForNeverRegister)
  {
   bool registered = ProductInfo.IsRegistered;
   bool neverRegister = ProductInfo.IsNeverRegister;
   string reminderDateString = ProductInfo.ReminderDate;

   DateTime todaysDate = DateTime.Today;
   // When no reminder date is stored or it fails to parse, reminderDate stays today. The check
   // below is then false, and haveReminderDate being false is what lets the dialog show on first
   // run.
   DateTime reminderDate = DateTime.Today;
   bool haveReminderDate = true;

   if (reminderDateString == null || reminderDateString.Length==0 )
   {
    haveReminderDate = false;
   }
   else
   {
     try
     {
      reminderDate = Convert.ToDateTime(reminderDateString);
     }
     catch
     {
       reminderDate = DateTime.Today;
       haveReminderDate = false;
     }
   }

   // Strictly earlier than today, so a reminder set for today does not show yet.
   bool needToShowDialog = DateTime.Compare(reminderDate, todaysDate)<0;

   if(checkForNeverRegister)
   {
    // Don't have to go any further if user registered or picked 'NeverRegister' option
    if( registered || neverRegister )
     return;

    // If this is not 'either' first run or we don't need to show registration again
    if(!needToShowDialog)
    {
      if( haveReminderDate )
       return;
    }
   }

   RegistrationDialog tmpDialog = null;
   try
   {
    tmpDialog = new RegistrationDialog();
   }
   catch(Exception e)
   {
    ErrorLog.Add(e,"Error occured while creating RegistrationDialog");
   }

   if(tmpDialog == null)
    return;

   // The return value is unused; the outcome is read from State instead.
   DialogResult retVal = tmpDialog.ShowDialog();
   RegistrationDialog.RegistrationState state = tmpDialog.State;
   switch (state)
   {
    case RegistrationDialog.RegistrationState.Registered:
    {
     ProductInfo.SetRegisteredToTrue();
     return;
    }
    case RegistrationDialog.RegistrationState.RegisterLater:
    {
     // The next reminder counts 14 days from the stored date, or from today when none was
     // readable; a reminder 3 days overdue moves to 11 days ahead.
     DateTime registerLater = reminderDate.AddDays(14);
     ProductInfo.ReminderDate = registerLater.ToString();
     return;
    } 
    case RegistrationDialog.RegistrationState.NeverRegister:
    {
     ProductInfo.SetNeverRegisterToTrue();
     return;
    }
    default:
     return;
   }
  }
 }
}
