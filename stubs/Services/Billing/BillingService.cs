// Stands in for the store's billing service (in-app purchases of real-money products). No payment can be
// made on this machine, so every purchase is answered unpaid. Only test code may set AnswerPaid, to see
// what the game does with a paid purchase; nothing in the game or the host sets it.
using System;
using UnityEngine;

namespace Billing
{
    public static class BillingService
    {
        /// <summary>Test code only: when true, purchases are answered paid. False unless a test sets it.</summary>
        public static bool AnswerPaid { get; set; }

        /// <summary>Asks to buy one product and answers the callback at once: true when paid.</summary>
        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = AnswerPaid;
            Debug.Log("Billing stand-in: purchase of " + productId + " answered " + (paid ? "paid (set by a test)" : "unpaid"));
            onResult(paid);
        }
    }
}
