/*
 * Serializes all purchase work for one platform onto a single background thread. Public calls only
 * enqueue commands; the worker started in the constructor drains the queue, sleeps 333 ms and
 * repeats until killThread is set, and HandleMessage dispatches each command by type to a virtual
 * On* hook. Subclasses override the hooks, while the defaults merely log an error, and platform
 * callbacks feed results back through AddCommand. RawPurchaseType is the platform's raw purchase
 * record carried by PurchaseSuccess commands.
 */
using System;
using System.Threading;
using Delta.Utilities.Helpers;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.UI.Scenes;
using Delta.Utilities.Helpers.Threading;

namespace SoulcraftArena.Billing
{
    abstract public class PurchaseManager<RawPurchaseType> : IPurchaseManager, IDisposable
    {
        /// <summary>
        /// True unless a subclass turns it off.
        /// </summary>
        public bool SupportsPriceRetrieval { get; protected set; }
        protected bool killThread;
        protected CommandQueue<PurchaseCommands> commandQueue;

        /// <summary>
        /// The worker starts here, before a subclass constructor body runs, so a command enqueued
        /// during construction may be handled while subclass fields are still unset.
        /// </summary>
        protected PurchaseManager()
        {
            SupportsPriceRetrieval = true;
            commandQueue = new CommandQueue<PurchaseCommands>(HandleMessage);
            killThread = false;
            // Marked as background so it does not keep the process alive on exit.
            new Thread(() =>
            {
                while (!killThread)
                {
                    commandQueue.ProcessCommands();
                    // With the 333 ms pause a queued command waits up to about a third of a second
                    // before its handler runs.
                    Thread.Sleep(333);
                }
            }) { IsBackground = true }.Start();
        }

        public void Purchase(Shop.Product product)
        {
            commandQueue.Enqueue(new CommandOne<PurchaseCommands, Product>(PurchaseCommands.Purchase, product));
        }

        public void GetAvailablePurchases()
        {
            commandQueue.Enqueue(new Command<PurchaseCommands>(PurchaseCommands.GetAvailablePurchases));
        }

        public void AddCommand(Command<PurchaseCommands> command)
        {
            commandQueue.Enqueue(command);
        }

        /// <summary>
        /// Runs on the worker thread. Typed cases need the matching CommandOne: Product for
        /// Purchase, RawPurchaseType for PurchaseSuccess and bool for CheckPurchases, since any
        /// other command type makes the cast yield null.
        /// </summary>
        private void HandleMessage(Command<PurchaseCommands> cmd)
        {
            switch (cmd.Type)
            {
                case PurchaseCommands.Purchase:
                    CommandOne<PurchaseCommands, Product> productCmd = cmd as CommandOne<PurchaseCommands, Product>;
                    OnPurchase(productCmd.Param1);
                    break;
                // Failure and cancel results are only forwarded to the UI as the matching
                // UIMessage.
                case PurchaseCommands.PurchaseFailed:
                    Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.PurchaseFailed));
                    break;
                case PurchaseCommands.PurchaseCanceled:
                    Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.PurchaseCanceled));
                    break;
                case PurchaseCommands.PurchaseSuccess:
                    CommandOne<PurchaseCommands, RawPurchaseType> rawProductCmd = cmd as CommandOne<PurchaseCommands, RawPurchaseType>;
                    OnPurchaseSuccess(rawProductCmd.Param1);
                    break;
                case PurchaseCommands.CheckPurchases:
                    CommandOne<PurchaseCommands, bool> checkCmd = cmd as CommandOne<PurchaseCommands, bool>;
                    OnCheckPurchases(checkCmd.Param1);
                    break;
                case PurchaseCommands.ConsumePurchase:
                    OnConsumePurchase();
                    break;
                case PurchaseCommands.ProcessPurchaseOnServer:
                    OnProcessPurchaseOnServer();
                    break;
                case PurchaseCommands.GetAvailablePurchases:
                    OnGetAvailablePurchases();
                    break;
                case PurchaseCommands.PurchaseUserAbort:
                    OnPurchaseAbort();
                    break;
                // Unknown types are logged and dropped.
                default:
                    Log.Info("Unknown PurchaseCommand: " + cmd.Type);
                    break;
            }
        }

        protected virtual void OnPurchase(Product product)
        {
            Log.Info("ERROR: OnPurchase should be handled by implementation!");
        }

        protected virtual void OnPurchaseAbort()
        {
            Log.Info("ERROR: OnPurchaseAbort should be handled by implementation!");
        }

        protected virtual void OnPurchaseSuccess(RawPurchaseType data)
        {
            Log.Info("ERROR: OnPurchaseSuccess should be handled by implementation!");
        }

        protected virtual void OnCheckPurchases(bool generalCheck)
        {
            Log.Info("ERROR: OnCheckPurchases should be handled by implementation!");
        }

        protected virtual void OnConsumePurchase()
        {
            Log.Info("ERROR: OnConsumePurchase should be handled by implementation!");
        }

        protected virtual void OnGetAvailablePurchases()
        {
            Log.Info("ERROR: OnGetAvailablePurchases should be handled by implementation!");
        }

        protected virtual void OnProcessPurchaseOnServer()
        {
            Log.Info("ERROR: OnProcessPurchaseOnServer should be handled by implementation!");
        }

        public virtual bool IsPackageActive(string productId)
        {
            return false;
        }

        public virtual void Dispose()
        {
            // Only raises the flag; the worker finishes its current pass and sleep before it sees
            // it, and Dispose does not wait.
            killThread = true;
        }
    }
}
