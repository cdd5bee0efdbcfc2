/*
 * Immediate-mode debug screen for trying the payment facade by hand. Presets from the inspector
 * fill the service id, secret, product name, display string and consumable fields. Each button
 * passes those fields to one MpUtils call and keeps the result in a field, so the label beside the
 * button shows it on later frames. Update polls for a broadcast message id every frame and logs
 * billed responses. Escape quits the application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace mp
{
public class Test : MonoBehaviour
{
    public ServicePreset[] servicePresets;
    [Serializable]
    public class ServicePreset
    {
        public string productName;
        public string serviceId;
        public string inAppSecret;
        public string displayString;
        public bool consumable;
    }
    /// <summary>
    /// Built once, on the first OnGUI pass, from the presets' product names; later changes to
    /// servicePresets are not picked up.
    /// </summary>
    string[] servicePresetNameCache = null;
    /// <summary>
    /// Starting at -1, which matches no index, makes the first OnGUI pass copy preset 0 into the
    /// editable fields.
    /// </summary>
    int lastSelectedPresetIndex = -1;
    public int selectedPresetIndex = 0;
    public string serviceId;         // 서비스ID
    public string inAppSecret;    // 인앱시크릿
    public string productName;      // 상품명
    public string displayString;  // 과금 알림 메시지
    public bool consumable = false; // 소모성 아이템 by default false (must be optional)
    public long messageId = 0;

    string log = string.Empty;

    /// <summary>
    /// While null, the label shows "(not called)"; the fields below follow the same rule.
    /// </summary>
    Boolean? isSupportedOperator = null;
    string[] fetchedPriceData = null;
    List<PaymentResponse> purchaseHistory = null;
    /// <summary>
    /// Set when a query starts and cleared inside its callback; with a bridge that answers at once,
    /// such as the mock, it is cleared before the button handler returns.
    /// </summary>
    bool purchaseHistoryInProgress = false;
    MessageStatus? nonConsumablePaymentStatus = null;
    bool paymentResponseInProgress = false;
    PaymentResponse paymentResponse = null;
    bool loggingEnabled = false;


    void
    OnGUI()
    {
        BuildCacheWhenNeeded();

        GUI.skin.button.fixedHeight = 45.0f;
        GUILayout.BeginVertical(GUILayout.MinWidth(300));

        // The grid shows five presets per row. The new index takes effect only at the end of
        // OnGUI, overwriting any hand-edited fields.
        selectedPresetIndex = GUILayout.SelectionGrid(
            selectedPresetIndex,
            servicePresetNameCache,
            5
        );

        GUILayout.BeginHorizontal();
        GUILayout.Label("Service ID", GUILayout.Width(90));
        serviceId = GUILayout.TextField(serviceId);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("In-App Secret", GUILayout.Width(90));
        inAppSecret = GUILayout.TextField(inAppSecret);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Product name", GUILayout.Width(90));
        productName = GUILayout.TextField(productName);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Display string", GUILayout.Width(90));
        displayString = GUILayout.TextField(displayString);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Consumable", GUILayout.Width(90));
        consumable = GUILayout.Toggle(consumable, string.Empty);
        GUILayout.EndHorizontal();

        if (GUILayout.Button("MakePayment", GUILayout.ExpandWidth(true))) {
            // Only these five fields are set. Price, currency, credits multiplier and icon stay
            // null, so the request's ToString leaves them out.
            MpUtils.MakePayment( new PaymentRequest {
                serviceId = serviceId,
                appSecret = inAppSecret,
                displayString = displayString,
                productName = productName,
                consumable = consumable
            } );
        }

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("isSupportedOperator", GUILayout.Width(160))) {
            isSupportedOperator = MpUtils.IsSupportedOperator(serviceId, inAppSecret);
        }
        GUILayout.Label(isSupportedOperator == null ? "(not called)" : isSupportedOperator.Value ? "YES" : "NO");
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("FetchPaymentData", GUILayout.Width(160))) {
            MpUtils.FetchPaymentData(serviceId, inAppSecret);
        }
        GUILayout.Label("(returns nothing)");
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("GetFetchedPriceData", GUILayout.Width(160))) {
            fetchedPriceData = MpUtils.GetFetchedPriceData(serviceId, inAppSecret);
        }
        GUILayout.Label(fetchedPriceData == null ? "(not called)" : string.Join(", ", fetchedPriceData));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("GetPurchaseHistory", GUILayout.Width(160))) {
            purchaseHistoryInProgress = true;
            MpUtils.QueryPurchaseHistory(
                serviceId,
                inAppSecret,
                responses => {
                    Log("--- purchase history ---");
                    purchaseHistory = responses;
                    foreach (var response in responses) {
                        Log(response.ToString());
                    }
                    Log("------");
                    purchaseHistoryInProgress = false;
                }
            );
        }

        String label = "(not called)";
        if (purchaseHistoryInProgress) {
            label = "in progress";
        }
        // A finished history takes precedence over "in progress", so a second query keeps showing
        // the old count until its callback replaces the list.
        if (purchaseHistory != null) {
            label = "got " + purchaseHistory.Count + " records";
        }

        GUILayout.Label(label);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("GetNCPaymentStatus", GUILayout.Width(160))) {
            nonConsumablePaymentStatus = MpUtils.GetNonConsumablePaymentStatus(serviceId, inAppSecret, productName);
        }
        GUILayout.Label(nonConsumablePaymentStatus == null ? "(not called)" : nonConsumablePaymentStatus.ToString());
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();        
        if (GUILayout.Button("GetPaymentResponse", GUILayout.Width(160))) {
            paymentResponseInProgress = true;
            MpUtils.QueryPaymentResponse(
                messageId,
                response => {
                    paymentResponse = response;
                    if (response != null) {
                        Log(response.ToString());
                    }
                    paymentResponseInProgress = false;
                }
            );
        }
        // The field edits messageId through its text form; input that does not parse as a long,
        // such as an empty field, leaves messageId unchanged, so the field shows the old value
        // again next frame.
        var id = -1L;
        if (long.TryParse(GUILayout.TextField(messageId.ToString()), out id)) {
            messageId = id;
        }
        label = "(not called)";
        if (paymentResponseInProgress) {
            label = "in progress";
        }
        // As with the history, an earlier response keeps showing while a new query is still
        // running.
        if (paymentResponse != null) {
            label = paymentResponse.ToString();
        }
        GUILayout.Label(label);
        GUILayout.EndHorizontal();
        
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("SetLoggingEnabled", GUILayout.Width(160))) {
            // The displayed state is tracked here by toggling and is never read back from the
            // bridge.
            loggingEnabled = !loggingEnabled;
            MpUtils.SetLoggingEnabled(loggingEnabled);
        }
        GUILayout.Label(loggingEnabled ? "true" : "false");
        GUILayout.EndHorizontal();

        GUILayout.TextArea( log, GUILayout.ExpandWidth(true) );

        GUILayout.EndVertical();

        // Checked after drawing, so the preset's values appear in the fields on the next OnGUI
        // pass.
        if (selectedPresetIndex != lastSelectedPresetIndex) {
            var preset = servicePresets[selectedPresetIndex];
            
            serviceId = preset.serviceId;
            inAppSecret = preset.inAppSecret;
            productName = preset.productName;
            displayString = preset.displayString;
            consumable = preset.consumable;
        }
        lastSelectedPresetIndex = selectedPresetIndex;
    }

    void
    Update()
    {
        // GetKey is true for every frame the key is held, not just the first.
        if (Input.GetKey(KeyCode.Escape)) {
            Application.Quit();
        }

        PollBroadcastMessages();
    }

    private void
    BuildCacheWhenNeeded()
    {
        if (servicePresetNameCache == null) {
            servicePresetNameCache = new string[servicePresets.Length];
            for (int i = 0; i < servicePresets.Length; i++) {
                servicePresetNameCache[i] = servicePresets[i].productName;
            }
        }
    }

    private void
    PollBroadcastMessages()
    {
        var messageId = MpUtils.PullBroadcastMessageId();
        // Zero and negative ids, such as the mock's -1, are taken to mean there is no message, so
        // no query is made.
        if (messageId > 0) {
            MpUtils.QueryPaymentResponse(messageId, response => {
                // Null responses and any status other than Billed are dropped without logging.
                if (response != null && response.billingStatus == MessageStatus.Billed) {
                    Log(response.ToString());
                }
            });
        }
    }

    void
    Log(string line)
    {
        // Each line goes both to the Unity console and to the text shown in the screen's TextArea.
        Debug.Log(line);
        log = log + line + "\n";
    }
}
}
