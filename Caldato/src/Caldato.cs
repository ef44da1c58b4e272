/*
 * Data types for notification requests. A CaldatoRequest carries a notification type string, the
 * user it concerns, and optional purchase, transaction, payment, custom-parameter and refund
 * sections, each built from small serializable classes whose constructors set strings to empty and
 * numbers to zero. NotificationType holds the recognised type strings, and
 * AreNotificationParameterValid checks that a request has the sections its type needs. Project
 * pairs a numeric project id with a secret key. Most fields are marked OptionalField, so a
 * serialized form that lacks them can still be read.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Caldato
{

/// <summary>
/// Both properties have protected setters, so outside code can only set them through the
/// constructor, while subclasses may still change them later.
/// </summary>
public class Project
{
	public int Id
	{
		get;
		protected set;
	}

	public string SecretKey
	{
		get;
		protected set;
	}
	
	public Project (int projectId, string secretKey)
	{
		this.Id = projectId;
		this.SecretKey = secretKey;
	}
}

[System.Serializable]
public class User
{
    [OptionalField]
    public string ip;

    [OptionalField]
    public string phone;

    [OptionalField]
    public string email;

    /// <summary>
    /// Unlike the other User fields, id has no OptionalField mark, and it is the one user field
    /// that validation requires to be non-empty.
    /// </summary>
    public string id;

    [OptionalField]
    public string name;

    [OptionalField]
    public string country;

    public User()
    {
        ip = "";
        phone = "";
        email = "";
        id = "";
        name = "";
        country = "";
    }
}

[System.Serializable]
public class CaldatoRequest 
{
    /// <summary>
    /// Matched by exact string equality against the NotificationType constants. A string that
    /// matches none of them still passes validation whenever the user id is set, because only the
    /// payment and refund types add further checks.
    /// </summary>
    public string notification_type;

    public User user;

    [OptionalField]
    public Purchase purchase;

    [OptionalField]
    public Transaction transaction;

    [OptionalField]
    public PaymentDetails payment_details;

    [OptionalField]
    public CustomParameters custom_parameters;

    [OptionalField]
    public RefundDetails refund_details;


    /// <summary>
    /// A fresh request has a User with an empty id and its type set to NotificationType.None, so it
    /// fails validation until both are assigned. The optional sections start as null and must be
    /// created before a payment or refund request can pass.
    /// </summary>
    public CaldatoRequest()
    {
        notification_type = NotificationType.None;
        user = new User();
        purchase = null;
        transaction = null;
        payment_details = null;
        custom_parameters = null;
        refund_details = null;
    }


    /// <summary>
    /// The checks run in a fixed order: the type, then the user id, then the sections the type
    /// requires, and the first failure returns false. For example, type "user_validation" with
    /// user.id "42" returns true with every optional section null.
    /// </summary>
    public bool AreNotificationParameterValid()
    {
        if (string.IsNullOrEmpty(notification_type) || notification_type.Equals(NotificationType.None))
        {
            return false;
        }

        if (user == null || string.IsNullOrEmpty(user.id))
        {
            return false;
        }

        if (notification_type.Equals(NotificationType.Payment))
        {
            // The total is checked as well as purchase itself, because Purchase.total can be set
            // to null after construction. With type "payment" and purchase, total and transaction
            // set but payment_details null, the result is false.
            if (purchase == null || purchase.total == null || transaction == null || payment_details == null)
            {
                return false;
            }
        }

        // A refund needs only a transaction, so with type "refund", user.id "42" and transaction
        // null, the result is false, even if refund_details is present.
        if (notification_type.Equals(NotificationType.Refund) && transaction == null)
        {
            return false;
        }

        return true;
    }
}

[System.Serializable]
public class Checkout
{
    [OptionalField]
    public string currency;

    [OptionalField]
    public float amount;

    public Checkout()
    {
        currency = "";
        amount = 0;
    }
}

[System.Serializable]
public class Subscription
{
    [OptionalField]
    public string plan_id;

    [OptionalField]
    public int subscription_id;

    [OptionalField]
    public string date_create;

    [OptionalField]
    public string currency;

    [OptionalField]
    public float amount;

    public Subscription()
    {
        plan_id = "";
        subscription_id = 0;
        date_create = "";
        currency = "";
        amount = 0;
    }
}

[System.Serializable]
public class Item
{
    [OptionalField]
    public string sku;

    [OptionalField]
    public float amount;
    
    public Item()
    {
        sku = "";
        amount = 0;
    }
}

[System.Serializable]
public class VirtualItems
{
    /// <summary>
    /// Left null by the constructor, so callers must create the list before adding items.
    /// </summary>
    [OptionalField]
    public List<Item> items;

    [OptionalField]
    public string currency;

    [OptionalField]
    public float amount;
    
    public VirtualItems()
    {
        items = null;
        currency = "";
        amount = 0;
    }
}

[System.Serializable]
public class VirtualCurrency
{
    [OptionalField]
    public string name;

    [OptionalField]
    public float quantity;

    [OptionalField]
    public string currency;

    [OptionalField]
    public float amount;

    public VirtualCurrency()
    {
        name = "";
        quantity = 0;
        currency = "";
        amount = 0;
    }
}

[System.Serializable]
public class Transaction
{
    [OptionalField]
    public int id;

    [OptionalField]
    public int external_id;

    [OptionalField]
    public string payment_date;

    [OptionalField]
    public int payment_method;

    [OptionalField]
    public int dry_run;

    [OptionalField]
    public int agreement;

    public Transaction()
    {
        id = 0;
        external_id = 0;
        payment_date = "";
        payment_method = 0;
        dry_run = 0;
        agreement = 0;
    }
}

[System.Serializable]
public class Total
{
    public string currency;

    public float amount;

    public Total()
    {
        currency = "";
        amount = 0;
    }
}

[System.Serializable]
public class Purchase
{
    [OptionalField]
    public VirtualCurrency virtual_currency;

    [OptionalField]
    public Subscription subscription;

    [OptionalField]
    public Checkout checkout;

    [OptionalField]
    public VirtualItems virtual_items;

    /// <summary>
    /// Not marked optional, and the constructor always creates it, which keeps a new Purchase valid
    /// for the total check in AreNotificationParameterValid.
    /// </summary>
    public Total total;


    public Purchase()
    {
        virtual_currency = null;
        subscription = null;
        checkout  = null;
        virtual_items  = null;
        total = new Total();
    }
}

[System.Serializable]
public class CustomParameters
{
    [OptionalField]
    public string parameter1;

    [OptionalField]
    public string parameter2;

    public CustomParameters()
    {
        parameter1 = "";
        parameter2 = "";
    }
}

[System.Serializable]
public class PaymentMethodFee
{
    [OptionalField]
    public string currency;

    [OptionalField]
    public float amount;

    public PaymentMethodFee()
    {
        currency = "";
        amount = 0;
    }
}

/// <summary>
/// This class is not marked Serializable, unlike the other fee and amount classes. Binary
/// serialization of a PaymentDetails that holds a CaldatoFee therefore fails at runtime.
/// </summary>
public class CaldatoFee
{
    [OptionalField]
    public string currency;

    [OptionalField]
    public float amount;

    public CaldatoFee()
    {
        currency = "";
        amount = 0;
    }
}

[System.Serializable]
public class Payout
{
    [OptionalField]
    public string currency;

    [OptionalField]
    public string amount;

    public Payout()
    {
        currency = "";
        amount = "";
    }
}

[System.Serializable]
public class Payment
{
    [OptionalField]
    public string currency;

    [OptionalField]
    public string amount;

    public Payment()
    {
        currency = "";
        amount = "";
    }
}

[System.Serializable]
public class PaymentDetails
{
    [OptionalField]
    public Payment payment;

    [OptionalField]
    public Payout payout;

    [OptionalField]
    public CaldatoFee caldato_fee;

    [OptionalField]
    public PaymentMethodFee payment_method_fee;


    public PaymentDetails()
    {
        payment = null;
        payout = null;
        caldato_fee = null;
        payment_method_fee = null;
    }
}

/// <summary>
/// The values are explicit, running from 1 to 6. RefundDetails defaults to Refund (1).
/// </summary>
public enum RefundCodes
{
    Refund = 1,
    Chargeback = 2,
    IntegrationError = 3,
    Fraud = 4,
    TestPayment = 5,
    ExpiredInvoice = 6
}

[System.Serializable]
public class RefundDetails
{
    [OptionalField]
    public RefundCodes code;

    [OptionalField]
    public string reason;

    public RefundDetails()
    {
        code = RefundCodes.Refund;
        reason = "";
    }
}

/// <summary>
/// The constants are compared with string.Equals, which is ordinal and case-sensitive, so "Payment"
/// would not match "payment".
/// </summary>
public class NotificationType
{
    public static readonly string None = "";
    public static readonly string UserValidation = "user_validation";
    public static readonly string Payment = "payment";
    public static readonly string Refund = "refund";
}

}
