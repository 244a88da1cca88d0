/*
 * Wraps a single subscription product through IAPManager and records a purchase by storing its
 * date in PlayerPrefs. Initialize registers the product and reports an initialization failure in a
 * message box. Purchase shows the Darkener overlay and keeps the caller's callback until
 * OnCompleteIAP closes the overlay, stores the date on success, shows a result message and invokes
 * the callback once. Subscription status is simply whether a date has ever been stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Belvovo;
using Belvovo.Services;
using UnityEngine.Purchasing;

public static class PDSubscription
{
	#region Fields.
	private static bool bIsInitialized;
	private static List<IAPProduct> lcProducts;
	private static DG_OnIAPComplete cCallback;

	public const string cszSubscription_Id = "voca_subscription_0";

	private const string KEY_SUBSCRIPTION_DATE = "subscriptionPurchasedDate";
	#endregion

	#region Properties.
	public static bool IsSubscribed
	{
		get
		{
			// True as soon as any date is stored; the date itself is not checked here.
			return PlayerPrefs.HasKey(KEY_SUBSCRIPTION_DATE);
		}
	}

	public static DateTime PurchasedDate
	{
		get
		{
			// Starts from DateTime's default value, year 1 month 1 day 1, and returns that value
			// when no date is stored.
			DateTime result = new DateTime();

			string rsDate = PlayerPrefs.GetString(KEY_SUBSCRIPTION_DATE, string.Empty);
			if(string.IsNullOrEmpty(rsDate))
				return result;

			string[] rsElements = rsDate.Split(new char[]{'/'});
			int iYear = int.Parse(rsElements[0]);
			int iMonth = int.Parse(rsElements[1]);
			int iDay = int.Parse(rsElements[2]);
			// The offsets are each value minus one. For example, "5/2/3" adds 4 years, 1 month and
			// 2 days, giving year 5, month 2, day 3.
			return result.AddYears(iYear - 1).AddMonths(iMonth - 1).AddDays(iDay - 1);
		}
		set
		{
			// Stored as "year/month/day" without zero padding, which is the format the getter
			// splits on '/'. The time of day is dropped.
			string rsDate = string.Format("{0}/{1}/{2}", value.Year, value.Month, value.Day);
			PlayerPrefs.SetString(KEY_SUBSCRIPTION_DATE, rsDate);
		}
	}
	#endregion

	#region Public Methods.
	public static void Initialize()
	{
		lcProducts = new List<IAPProduct>();
		lcProducts.Add(IAPProduct.Create(cszSubscription_Id, ProductType.Subscription, null));


		// The second argument is true only when running in the macOS editor.
		IAPManager.Initialize(OnInitIAP, Application.platform == RuntimePlatform.OSXEditor, lcProducts);
	}

	public static void Purchase(DG_OnIAPComplete callback)
	{
		Darkener.Show();

		// Only one callback is held at a time; a second Purchase before completion replaces the
		// first.
		cCallback = callback;

		IAPManager.PurchaseProduct(OnCompleteIAP, cszSubscription_Id);
	}
	#endregion

	#region Event Handlers.
	private static void OnInitIAP(bool result, IAPFail fail)
	{
		if(result)
		{
			bIsInitialized = true;
		}
		else
		{
			if(fail != null)
				Debug.LogError(fail.reason);

			MessageBoxOK.Show("Failed to initialize IAP module.", MessageBoxOK.Types.Ok);
		}		
	}

	private static void OnCompleteIAP(IAPSuccess success, IAPFail fail)
	{
		Darkener.Close();

		if(success)
		{
			// The purchase is recorded as the local current date, which also makes IsSubscribed
			// true.
			PDSubscription.PurchasedDate = DateTime.Now;
			
			MessageBoxOK.Show("VOCA에 구독이 완료되었습니다. 감사합니다.", MessageBoxOK.Types.Ok);
		}
		else if(fail)
		{
			MessageBoxOK.Show( string.Format("결제 확인에 실패했습니다.\nError code: {0}", fail.reason), MessageBoxOK.Types.Ok );
		}

		if(cCallback != null)
			cCallback((success && !fail) ? true : false);

		cCallback = null;
	}
	#endregion

	#region Delegates.
	public delegate void DG_OnIAPComplete(bool isSuccess);
	#endregion
}
