// Tests of the menus, rewards, ads and the in-app screen. The main menu, loading, daily-reward and
// exit-dialog objects belong to the menu scenes, so each test builds them next to the game scene;
// the remote ad flag and the cross-promotion button fetch from a small server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GameFoot.Ad;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;
using static Example.SceneKit;

namespace Tests
{
	/// <summary>The menu objects the tests build, and the saved cash.</summary>
	public abstract class MenuTest : GameTest
	{
		/// <summary>
		/// The base constructor has already built the game scene, so clearing here drops the calls
		/// made during that build and leaves each test only its own IronSource calls.
		/// </summary>
		protected MenuTest(bool adsAvailable) : base(adsAvailable) { IronSource.Calls.Clear(); }

		/// <summary>
		/// The in-memory cash of the current ConfigSaver; comparing it with SavedCash, which reads
		/// the file through a new instance, tells a payment made in memory from one that was also
		/// saved.
		/// </summary>
		protected static int Cash { get { return ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash; } set { ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = value; } }

		/// <summary>The cash in the save file, read afresh.</summary>
		protected static int SavedCash() { return new ConfigSaver().parameters.actualTotalCash; }

		/// <summary>
		/// Builds _ManageUI in its own scene load and fills its private fields through Set with a
		/// cash label, the congratulations pop-up, a tweened cash panel and a sound; the frame
		/// after the build lets the menu write the cash label before the tests read it.
		/// </summary>
		protected static _ManageUI BuildMenu()
		{
			_ManageUI menu = null;
			EngineHost.BuildScene(() =>
			{
				menu = Make<_ManageUI>("ManageUI");
				Set(menu, "m_CashText", Label("Cash", menu.transform));
				Set(menu, "m_CongratsPopUp", Panel("CongratsPopUp", menu.transform));
				Set(menu, "m_CashRecievedTween", Panel("CashRecieved", menu.transform).AddComponent<EasyTween>());
				Set(menu, "m_CashAudio", Sound("CashAudio", menu.transform));
			});
			EngineHost.RunFrame();
			return menu;
		}

		/// <summary>The in-game video panel: the VideoAd on the panel Health and WeaponM open.</summary>
		protected VideoAd BuildVideoPanel()
		{
			// Reuses the scene's own VideoAd panel rather than building one, and activates it as
			// Health and WeaponM do when they open it.
			VideoAd panel = Scene.Health.videoAdPanel.GetComponent<VideoAd>();
			panel.gameObject.SetActive(true);
			return panel;
		}

		protected static void BuildAds()
		{
			// Both ad loaders are built in one load and run their first frame here, so their
			// start-up calls to IronSource are recorded before the method returns.
			EngineHost.BuildScene(() =>
			{
				Make<loadInhouse>("loadInhouse");
				Make<loadAds>("loadAds");
			});
			EngineHost.RunFrame();
		}

		/// <summary>
		/// Looked up by name under the scene UI on each read, so it always reflects the current
		/// scene's screen.
		/// </summary>
		protected IAPScreen InApp { get { return Scene.UI.transform.Find("InApp").GetComponent<IAPScreen>(); } }

		/// <summary>
		/// Reads the Text held in the named private field of owner, for labels the tests do not
		/// keep a reference to.
		/// </summary>
		protected static string Text(Component owner, string field) { return Get<Text>(owner, field).text; }

		/// <summary>Runs frames until done or 10 s of wall time have passed.</summary>
		protected static void FramesUntil(Func<bool> done)
		{
			// The condition is checked before each frame, and the 5 ms sleeps give the server's
			// thread time to answer; on time-out the loop simply stops and the asserts that follow
			// fail. The two extra frames let any callback that ran on the last frame finish its
			// work.
			for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; Thread.Sleep(5)) EngineHost.RunFrame();
			EngineHost.RunFrames(2);
		}
	}

	/// <summary>A server on a free port of 127.0.0.1 answering the given paths, 404 otherwise.</summary>
	sealed class TinyServer : IDisposable
	{
		readonly HttpListener m_Listener = new HttpListener();
		public readonly Dictionary<string, string> Pages = new Dictionary<string, string>();
		public readonly string Root;

		public TinyServer()
		{
			// Binding port 0 makes the system pick a free loopback port; the probe is stopped so
			// HttpListener can take that port next.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			// The prefix ends in "/", which HttpListener requires, and every path under it reaches
			// Serve.
			m_Listener.Prefixes.Add(Root);
			m_Listener.Start();
			// Serving runs on the thread pool, so the constructor returns with the listener
			// already accepting requests.
			Task.Run(Serve);
		}

		async Task Serve()
		{
			// After Dispose closes the listener, GetContextAsync throws and the catch ends the
			// loop, so no request is served after disposal.
			while (m_Listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await m_Listener.GetContextAsync(); }
				catch (Exception) { return; }
				string body;
				// Only the URL's path is matched, so a query string is ignored; a path not in
				// Pages gets 404 with "not found" as body.
				bool found = Pages.TryGetValue(context.Request.Url.AbsolutePath, out body);
				byte[] bytes = Encoding.UTF8.GetBytes(found ? body : "not found");
				context.Response.StatusCode = found ? 200 : 404;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		/// <summary>
		/// Closing the listener is what stops Serve.
		/// </summary>
		public void Dispose() { m_Listener.Close(); }
	}

	public class MenuTests : MenuTest
	{
		public MenuTests() : base(false) { }

		[Fact]
		public void MainMenuShowsTheSavedCashAndRunsItsButtons()
		{
			// Saving and then dropping the shared ConfigSaver means the 4321 the menu shows has to
			// come back through the save file.
			Cash = 4321;
			ConfigSaver.CONFIG_SAVER.SaveConfig();
			ConfigSaver.CONFIG_SAVER = null;
			_ManageUI menu = BuildMenu();
			Assert.Equal("$ 4321", Text(menu, "m_CashText"));

			// Scene loads are only recorded: LoadTheGame asks for "Loading".
			menu.LoadTheGame();
			Assert.Equal(new[] { "Loading" }, EngineHost.LoadedScenes);
			// The counters are compared with values taken just before, so calls made earlier in
			// the process do not affect the result.
			int requests = InHouseAd.RequestCount, shares = SunShineNativeShare.ShareCount;
			menu.MoreGames();
			menu.FacebookLikes();
			Assert.Equal(requests + 1, InHouseAd.RequestCount);
			Assert.Equal(shares + 1, SunShineNativeShare.ShareCount);
			Assert.False(string.IsNullOrEmpty(SunShineNativeShare.LastSharedText));

			// Without a video neither video button pays or shows anything.
			menu.OnWatchVideo();
			// With ads unavailable, both video buttons leave the saved cash, the IronSource calls
			// and the pop-up untouched.
			menu.OnWatchVideox2();
			Assert.Equal(4321, SavedCash());
			Assert.Empty(IronSource.Calls);
			Assert.False(Get<GameObject>(menu, "m_CongratsPopUp").activeSelf);
			Assert.Empty(Errors());
		}

		[Fact]
		public void MainMenuPaysAStreamedCashVideoAndShowsThePopUpOnlyBelow2500()
		{
			// A streamed video finishes within 2.1 s; a Money reward of 2000 changes no cash here,
			// while a CashPurchase of 2500 is paid, saved and shown, and 2500 is not below 2500,
			// so the pop-up stays hidden.
			_ManageUI menu = BuildMenu();
			GameObject popUp = Get<GameObject>(menu, "m_CongratsPopUp");
			int cash = Cash;
			StreamVideo.Instance.PlayVideo(2000, RewardedVideoType.Money);
			Seconds(2.1f);
			Assert.Equal(cash, Cash);
			StreamVideo.Instance.PlayVideo(2500, RewardedVideoType.CashPurchase);
			Seconds(2.1f);
			Assert.Equal(cash + 2500, SavedCash());
			Assert.Equal("$ " + (cash + 2500), Text(menu, "m_CashText"));
			Assert.False(popUp.activeSelf);
			Assert.Empty(Errors());
		}

		[Fact]
		public void LoadingContinueAsksForTheGameScene()
		{
			Loading loading = null;
			// Continuing from the loading screen asks for the "_GBA" scene.
			EngineHost.BuildScene(() => loading = Make<Loading>("Loading"));
			loading.OnContinueClick();
			Assert.Equal(new[] { "_GBA" }, EngineHost.LoadedScenes);
		}

		[Fact]
		public void DailyRewardOkaySwapsTheCanvasesPlaysAndSavesAThousand()
		{
			DailyRewards daily = null;
			Canvas menuCanvas = null;
			// The menu canvas starts disabled so the later assert proves okayPressed turned it on;
			// the reward canvas and its sound sit on the same object as DailyRewards.
			EngineHost.BuildScene(() =>
			{
				menuCanvas = Make<Canvas>("MenuCanvas");
				menuCanvas.enabled = false;
				daily = Make<DailyRewards>("DailyRewards");
				daily.gameObject.AddComponent<Canvas>();
				daily.gameObject.AddComponent<AudioSource>().clip = Clip("Reward");
				daily.menuCanvas = menuCanvas;
			});
			EngineHost.RunFrame();
			int cash = Cash;

			daily.okayPressed();
			Assert.Empty(Errors());
			Assert.True(menuCanvas.enabled);
			Assert.False(daily.GetComponent<Canvas>().enabled);
			Assert.True(daily.GetComponent<AudioSource>().isPlaying);
			// The reward is saved, not only held in memory: the file shows the cash plus 1000.
			Assert.Equal(cash + 1000, SavedCash());
		}

		[Fact]
		public void ExitDialogIsHiddenAtStartShownByExitAndNoQuits()
		{
			exitgame exit = null;
			// The canvas is built enabled, and the first frame is what hides it.
			EngineHost.BuildScene(() =>
			{
				exit = Make<exitgame>("ExitGame");
				exit.exitCanvas = Make<Canvas>("ExitCanvas", exit.transform);
			});
			EngineHost.RunFrame();
			Assert.False(exit.exitCanvas.enabled);

			exit.OnExitPressed();
			Assert.True(exit.exitCanvas.enabled);
			Assert.Equal(0, EngineHost.QuitCount);
			// The quit count goes from 0 to 1 on NoPressed, not on OnExitPressed.
			exit.NoPressed();
			Assert.Equal(1, EngineHost.QuitCount);
		}

		[Fact]
		public void WithoutAdsTheStartUpAndPeriodicAdsOnlyInitAndLoad()
		{
			// Without ads over 5.1 s, the loaders only initialise and load interstitials twice,
			// and never show one.
			BuildAds();
			Seconds(5.1f);
			Assert.Equal(new[] { "init:YOUR_IRONSOURCE_APP_KEY", "loadInterstitial", "loadInterstitial" }, IronSource.Calls);
		}

		[Fact]
		public void MoneyPackOpensTheInAppScreenWhoseVideoPaysThroughPurchaseSuccess()
		{
			// With no ad available, the watch button leaves the panel open.
			VideoAd panel = BuildVideoPanel();
			panel.OnWatchVidoClick();
			Assert.True(panel.gameObject.activeSelf);

			// Starting from 3000, the in-app video pays 1000 after between 1.9 and 2.1 s; the
			// success screen shows old 3000, new 1000 and 4000 both as total and as received, the
			// 4000 is saved, and the "ads" preference is set to 1.
			Cash = 3000;
			panel.OnMoneyPackClick();
			Assert.True(InApp.gameObject.activeSelf);
			InApp.OnWatchVideoClick();
			Seconds(1.9f);
			PurchaseSuccess success = Get<PurchaseSuccess>(InApp, "m_PurchaseSuccess");
			Assert.False(success.gameObject.activeSelf);
			Seconds(0.2f);
			Assert.True(success.gameObject.activeSelf);
			Assert.Equal("$ 3000", Text(success, "m_OldCashText"));
			Assert.Equal("$ 1000", Text(success, "m_NewCashText"));
			Assert.Equal("$ 4000", Text(success, "m_TotalCashText"));
			Assert.Equal("$ 4000", Text(success, "m_RecievedCashText"));
			Assert.Equal(4000, SavedCash());
			Assert.Equal(1, PlayerPrefs.GetInt("ads"));

			// Closed, the screen no longer hears the videos.
			UIManager.Instance.ToggleScreen(ScreenType.InApp, false);
			success.gameObject.SetActive(false);
			StreamVideo.Instance.PlayVideo(1000, RewardedVideoType.CashPurchase);
			Seconds(2.1f);
			Assert.False(success.gameObject.activeSelf);
			Assert.Equal(4000, SavedCash());
			Assert.Empty(IronSource.Calls);
			Assert.Empty(Errors());
		}

		[Fact]
		public void InAppIronSourceVideoWithoutAdsPaysNothing()
		{
			// Choosing IronSource as the ad type without ads available pays nothing and makes no
			// IronSource call at all.
			StreamVideo.Instance.adType = AdType.IronSource;
			UIManager.Instance.ToggleScreen(ScreenType.InApp, true);
			int cash = Cash;
			InApp.OnWatchVideoClick();
			Seconds(2.1f);
			Assert.False(Get<PurchaseSuccess>(InApp, "m_PurchaseSuccess").gameObject.activeSelf);
			Assert.Equal(cash, SavedCash());
			Assert.Empty(IronSource.Calls);
		}

		[Fact]
		public void RemoteAdFlagIsSetByYesAndClearedByAnError()
		{
			// The server stays up for the whole test and closes before the final error check.
			using (TinyServer server = new TinyServer())
			{
				server.Pages["/flag"] = "yes";
				Unity3DAds ads = null;
				// Each build replaces the previous Unity3DAds; FramesUntil reads its private
				// wwwText, which is null until the request starts, so it is checked for null
				// first. "yes" sets "IN" to 1, and the 404 from the unknown path gives an error
				// and sets it back to 0.
				EngineHost.BuildScene(() => { ads = Make<Unity3DAds>("Unity3DAds"); ads.baseUrl = server.Root + "flag"; });
				FramesUntil(() => Get<WWW>(ads, "wwwText") != null && Get<WWW>(ads, "wwwText").isDone);
				Assert.Equal(1, PlayerPrefs.GetInt("IN"));

				EngineHost.BuildScene(() => { ads = Make<Unity3DAds>("Unity3DAds"); ads.baseUrl = server.Root + "missing"; });
				FramesUntil(() => Get<WWW>(ads, "wwwText") != null && Get<WWW>(ads, "wwwText").isDone);
				Assert.NotNull(Get<WWW>(ads, "wwwText").error);
				Assert.Equal(0, PlayerPrefs.GetInt("IN"));
			}
			Assert.Empty(Errors());
		}

		/// <summary>
		/// The URL is set inside the build so it is in place before the button's first frame; no
		/// frame is run here.
		/// </summary>
		static CrossAdsButton CrossButton(string url)
		{
			CrossAdsButton button = null;
			EngineHost.BuildScene(() =>
			{
				button = Go("CrossAds", null, typeof(RectTransform), typeof(RawImage)).AddComponent<CrossAdsButton>();
				button.baseUrl = url;
			});
			return button;
		}

		[Fact]
		public void CrossPromotionShowsTheImageAndOpensTheStorePage()
		{
			using (TinyServer server = new TinyServer())
			{
				// The record holds three "#"-separated parts: the package, a name and the image
				// URL; the image page returns five bytes that end up as the texture's raw data.
				server.Pages["/cross"] = "com.other.game#promo#" + server.Root + "promo.png";
				server.Pages["/promo.png"] = "image";
				CrossAdsButton button = CrossButton(server.Root + "cross");
				RawImage image = button.GetComponent<RawImage>();
				// The image stays disabled until the picture has arrived.
				Assert.False(image.enabled);
				FramesUntil(() => image.enabled);
				Assert.True(button.gameObject.activeSelf);
				Assert.Equal("image", Encoding.UTF8.GetString(((Texture2D)image.texture).GetRawTextureData()));

				button.OnClick();
				Assert.Equal(new[] { "market://details?id=com.other.game" }, EngineHost.OpenedUrls);
			}
			Assert.Empty(Errors());
		}

		[Fact]
		public void CrossPromotionHidesOnAnErrorOrAShortRecord()
		{
			using (TinyServer server = new TinyServer())
			{
				server.Pages["/short"] = "com.other.game#promo";
				// One button gets a 404 and the other a record of only two parts; both must hide,
				// the failed fetch is logged, and the short record never enables its image.
				CrossAdsButton failed = CrossButton(server.Root + "missing");
				CrossAdsButton shortRecord = CrossButton(server.Root + "short");
				FramesUntil(() => !failed.gameObject.activeSelf && !shortRecord.gameObject.activeSelf);
				Assert.False(failed.gameObject.activeSelf);
				Assert.False(shortRecord.gameObject.activeSelf);
				Assert.Contains(EngineHost.LogLines, l => l.Contains("There was an error loading the text URL"));
				Assert.False(shortRecord.GetComponent<RawImage>().enabled);
			}
			Assert.Empty(Errors());
		}
	}

	/// <summary>
	/// Runs the same base with the ads-available environment flag set to "1".
	/// </summary>
	public class MenuAdTests : MenuTest
	{
		public MenuAdTests() : base(true) { }

		[Fact]
		public void MainMenuVideosPayAThousandEachOnceWatchedSaveAndShowThePopUp()
		{
			_ManageUI menu = BuildMenu();
			int cash = Cash;
			// The first OnWatchVideo alone pays nothing; the second, watched to the end, pays and
			// saves 1000, and OnWatchVideox2 watched to the end adds 1000 more. All three calls
			// show a rewarded video, hence three recorded calls.
			menu.OnWatchVideo();
			Assert.Equal(cash, Cash);
			menu.OnWatchVideo();
			IronSource.WatchRewardedVideoToTheEnd();
			Assert.Equal(cash + 1000, SavedCash());
			Assert.Equal("$ " + (cash + 1000), Text(menu, "m_CashText"));
			Assert.True(Get<GameObject>(menu, "m_CongratsPopUp").activeSelf);
			Assert.True(Get<EasyTween>(menu, "m_CashRecievedTween").gameObject.activeSelf);
			Assert.True(Get<AudioSource>(menu, "m_CashAudio").isPlaying);

			menu.OnWatchVideox2();
			Assert.Equal(cash + 1000, Cash);
			IronSource.WatchRewardedVideoToTheEnd();
			Assert.Equal(cash + 2000, SavedCash());
			Assert.Equal(Enumerable.Repeat("showRewardedVideo", 3), IronSource.Calls);
			Assert.Empty(Errors());
		}

		[Fact]
		public void StartUpAdShowsAnInterstitialAndOneFollowsEvery180Seconds()
		{
			// Right after the build the start-up ad is shown between two loads; the next
			// interstitial comes between 4.9 and 5.1 s, and one more only between 184.9 and 185.1
			// s, 180 s later, each adding a show and a load.
			BuildAds();
			string[] startUp = { "init:YOUR_IRONSOURCE_APP_KEY", "loadInterstitial", "showInterstitial", "loadInterstitial" };
			Assert.Equal(startUp, IronSource.Calls);
			Seconds(4.9f);
			Assert.Equal(4, IronSource.Calls.Count);
			Seconds(0.2f);
			Assert.Equal(startUp.Concat(new[] { "showInterstitial", "loadInterstitial" }), IronSource.Calls);
			Seconds(179.8f);
			Assert.Equal(6, IronSource.Calls.Count);
			Seconds(0.2f);
			Assert.Equal(8, IronSource.Calls.Count);
		}

		[Fact]
		public void VideoPanelPaysTwoThousandOnceWatchedThroughTheCashPopUpAndHides()
		{
			// Two seconds pass in the scene before the panel is opened; watched to the end, the
			// video pays and saves 2000, hides the panel, and the cash label shows "$", a tab, and
			// "2000".
			Seconds(2.1f);
			VideoAd panel = BuildVideoPanel();
			int cash = Cash;
			panel.OnWatchVidoClick();
			Assert.True(panel.gameObject.activeSelf);
			Assert.Equal(cash, Cash);
			IronSource.WatchRewardedVideoToTheEnd();
			Assert.False(panel.gameObject.activeSelf);
			Assert.Equal(cash + 2000, SavedCash());
			Assert.Equal("$\t2000", Text(Scene.UI, "m_CashRecievedAmount"));
			Assert.Equal(new[] { "showRewardedVideo" }, IronSource.Calls);
			Assert.Empty(Errors());
		}

		[Fact]
		public void InAppIronSourceVideoShowsAndPaysAThousandOnceWatched()
		{
			// 500 cash plus the 1000 reward gives the 1500 shown on the success screen and saved.
			StreamVideo.Instance.adType = AdType.IronSource;
			Cash = 500;
			UIManager.Instance.ToggleScreen(ScreenType.InApp, true);
			InApp.OnWatchVideoClick();
			PurchaseSuccess success = Get<PurchaseSuccess>(InApp, "m_PurchaseSuccess");
			Assert.False(success.gameObject.activeSelf);
			IronSource.WatchRewardedVideoToTheEnd();
			Assert.True(success.gameObject.activeSelf);
			Assert.Equal("$ 1500", Text(success, "m_TotalCashText"));
			Assert.Equal(1500, SavedCash());
			Assert.Equal(new[] { "showRewardedVideo" }, IronSource.Calls);
			Assert.Empty(Errors());
		}
	}
}
