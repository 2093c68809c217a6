// The phone stand-in's console: PHONE_STORAGE names the phone's storage folder (default: phone-storage here).
using System;
using PhoneHost;

var phone = new Phone(Environment.GetEnvironmentVariable("PHONE_STORAGE") ?? "phone-storage", Console.In, Console.Out, Console.IsInputRedirected);
phone.Start();
phone.RunAll();
