/*
 * Shows a full-screen UniWebView on request and turns messages from the page into store, link or
 * privacy actions passed to crossPromo. openWebView creates the component if needed, configures
 * it, loads the URL and attaches handlers. A close request, a page error or a routed message ends
 * in closeWebView, which destroys the component so the next open starts fresh.
 */
using UnityEngine;

using UnityEngine.Analytics;

public class webView : MonoBehaviour {
	private UniWebView _webView;
	private bool urlHasBeenOpened;
	private bool urlSuccess;
	private float timeUrlOpened;
	// Use this for initialization
	void Start () {
	}

    public void openWebView(string _url) {
		if(_webView == null) {
			addWebView();
		}
		configureWebView();
		_webView.Load (_url);
		_webView.Show();
		_webView.OnPageFinished += (UniWebView view, int statusCode, string url) => {
			Debug.Log("status code="+statusCode);
			if(statusCode==0) {
				urlSuccess = true;
			}else{
				urlSuccess = false;
			}
		};
		_webView.OnShouldClose += (UniWebView view) => {
			closeWebView ();
			return true;
		};
		_webView.OnPageErrorReceived += (UniWebView view, int error, string message) => {
			closeWebView ();
		};
		_webView.OnMessageReceived += (UniWebView view, UniWebViewMessage message) => {
			if(message.Path.Equals("ios")) {
				// get the properties sent back
				string data = message.Args["data"];
				string aff_token = message.Args["at"];
				string pt = message.Args["pt"];
				string ct = message.Args["ct"];
				string gotoURL = "http://" + data + "?mt=8&ls=1&at=" + aff_token + "&pt=" + pt + "&ct=" + ct;

                // The view is closed before the URL goes to crossPromo, and the other store and
                // link paths follow the same order.
                closeWebView();
                crossPromo.Instance.goUrlAfterParentGate(gotoURL);
			}

			if(message.Path.Equals("googleplay")) {
				// get the properties sent back
				string data = message.Args["data"];

				string gotoURL = "http://play.google.com/store/apps/details?id=" + data;
                closeWebView();
                crossPromo.Instance.goUrlAfterParentGate(gotoURL);
			}

			if(message.Path.Equals("amazon")) {
				// get the properties sent back
				string data = message.Args["data"];

                string gotoURL = "http://www.amazon.com/gp/mas/dl/android?asin="+data;

                closeWebView();
                crossPromo.Instance.goUrlAfterParentGate(gotoURL);
			}

			if(message.Path.Equals("link")) {
				// get the properties sent back
				string data = message.Args["data"];

				string gotoURL = "http://"+data;

                closeWebView();
                crossPromo.Instance.goUrlAfterParentGate(gotoURL);
                
			}

			if(message.Path.Equals("privacyoptout")) {
				// The URL is fetched through callbacks: success opens it and closes the view,
				// while failure leaves the view open.
				DataPrivacy.FetchPrivacyUrl(OnPrivacyUrlSuccess, OnPrivacyUrlFailure);
			}

			if(message.Path.Equals("close")) {
				closeWebView();
			}
		};
		urlHasBeenOpened = true;
		// These are reset on every open so an earlier page's result does not carry over.
		urlSuccess = false;
		timeUrlOpened = Time.timeSinceLevelLoad;
	}

	private void OnPrivacyUrlFailure(string reason) {
	}

	private void OnPrivacyUrlSuccess(string url) {
		crossPromo.Instance.goExternalLink(url);
		closeWebView();
	}

	private void addWebView() {
		_webView = gameObject.AddComponent<UniWebView>();		
	}

	private void configureWebView() {
		if(_webView != null) {
			_webView.CleanCache();
			_webView.SetShowSpinnerWhileLoading(true);
			_webView.SetSpinnerText("Loading");
			_webView.SetBackButtonEnabled(false);
			_webView.SetShowToolbar(false);
			_webView.Frame = new Rect (0, 0, Screen.width, Screen.height);
			_webView.AddUrlScheme ("britevioapp");
		}
	}

	private void closeWebView() {
		if(_webView != null) {
            _webView.Hide();
            // Destroying the component and nulling the field makes the next openWebView add and
            // configure a new one; crossPromo is told of the close even when no view exists.
            Destroy(_webView);
            _webView = null;
        }
		crossPromo.Instance.closeUrl();
	}
}
