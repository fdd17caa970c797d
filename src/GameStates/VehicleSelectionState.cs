/*
 * Runs the garage vehicle picker: entering shows the vehicle stored in game.level.vehicleID in the
 * garage and on the screen, and points the camera at it; leaving hides both. Swipe and button
 * events, subscribed in AddListeners and removed in RemoveListeners, either step that ID with
 * wrap-around, start a purchase, or hand control to gameController for level selection, market or
 * title. A successful purchase reloads the inventory and redraws the screen. Each redraw reads the
 * shared game.level, game.catalog and game.player.
 */
using RSG;
using TPM;
using UnityEngine;

namespace GameStates
{
    public class VehicleSelectionState : BaseState
    {       
        public VehicleSelectionState() { }

        public override void Enter()
        {
            base.Enter();

            ShowCurrentVehicle();

            // Runs after ShowCurrentVehicle, so the garage has already been shown for the current
            // ID before its CurrentVehicle transform is read.
            CameraController.Instance.ToGarageState(garageController.CurrentVehicle.transform);

            moreGamesPanelController.Show();
        }

        public override void Exit()
        {
            base.Exit();

            garageController.Hide();
            vehicleSelectionScreenController.Hide();
        }   

        public void OnSwipeEvent(Direction direction)
        {
            switch (direction)
            {
                // A left swipe advances to the next vehicle and a right swipe goes back.
                case Direction.Left: OnNextVehicleButtonClickEvent(); break;
                case Direction.Right: OnPreviousVehicleButtonClickEvent(); break;
            }
        }

        public void OnNextVehicleButtonClickEvent()
        {
            // The enum value is compared against catalog positions, so with 5 catalog vehicles ID
            // 4 becomes 5, which is not below 5, and resets to Roadkill69.
            game.level.vehicleID += 1;

            if ((int)game.level.vehicleID >= game.catalog.vehicles.Count)
            {
                game.level.vehicleID = VehicleID.Roadkill69;
            }

            ShowCurrentVehicle();
        }

        public void OnPreviousVehicleButtonClickEvent()
        {
            // With 5 catalog vehicles, ID 0 becomes -1 and wraps to (VehicleID)4, the last catalog
            // entry.
            game.level.vehicleID -= 1;

            if ((int)game.level.vehicleID < 0)
            {
                game.level.vehicleID = (VehicleID)(game.catalog.vehicles.Count - 1);
            }

            ShowCurrentVehicle();
        }  

        public void OnSelectButtonClickEvent()
        {
            FirebaseSystem.LogEvent("vehicle_selection_select_event", "vehicle_id", (int)game.level.vehicleID);

            gameController.ToLevelSelectionState();
        }       

        public void OnMarketButtonClickEvent()
        {
            FirebaseSystem.LogEvent("vehicle_selection_market_event");

            gameController.ToMarketState();
        }

        public void OnBuyVehicleButtonClickEvent(CatalogItem vehicle)
        {
            // The success path logs, applies the purchase, plays the sound and returns. Otherwise
            // the no-coins panel opens and the screen is redrawn with the unchanged ID and player.
            // The logged ID comes from parsing vehicle.id as a VehicleID name, so a catalog id
            // with no matching enum name throws here before the purchase starts.
            if(VehiclePurchasingSystem.CanApply(game.player.grims, vehicle))
            {
                FirebaseSystem.LogEvent("vehicle_selection_buy_event", "vehicle_id", (int)System.Enum.Parse(typeof(VehicleID), vehicle.id));

                ApplyVehiclePurchasingSystem(vehicle);

                AudioSystem.Instance.PlayAudioClip("OnPurchase", AudioLayer.UI);

                return;
            }

            vehicleSelectionScreenController.ShowNoCoinsPanel();
            vehicleSelectionScreenController.Show(game.level.vehicleID, game.catalog, game.player);
        }           

        public void OnSettingsButtonClickEvent()
        {   
            settingsPanelController.Show();
        }        

        public void OnReturnButtonClickEvent()
        {
            gameController.ToTitleState();
        }        

        public void OnRewardedVideoButtonClickEvent()
        {
            FirebaseSystem.LogEvent("vehicle_selection_rewarded_video_event");

            AdSystem.Instance.ShowRewardedVideo(OnRewardedVideoCompleted);
        }

        public void RefreshVehicleSelectionScreen()
        {
            // Assigning to game.player.inventory yields the inventory, which flows to the second
            // Then. That callback ignores its argument and redraws from game.player, which now
            // holds the fresh inventory.
            InventoryService.GetInventory().Then(inventory => game.player.inventory = inventory)            
                                            .Then(inventory =>
                                             {
                                                 vehicleSelectionScreenController.Show(game.level.vehicleID, game.catalog, game.player);
                                             });
        }    
                    
        /// <summary>
        /// Each subscription needs a matching removal in RemoveListeners. Otherwise handlers stay
        /// attached after this state is left. The no-coins buy-coins button reuses the market
        /// handler.
        /// </summary>
        protected override void AddListeners()
        {
            SwipePanelController.SwipeEvent += OnSwipeEvent;
            VehicleSelectionScreenController.MarketButtonClickEvent += OnMarketButtonClickEvent;
            VehicleSelectionScreenController.SettingsButtonClickEvent += OnSettingsButtonClickEvent;
            VehicleSelectionScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
            VehicleSelectionScreenController.NextVehicleButtonClickEvent += OnNextVehicleButtonClickEvent;
            VehicleSelectionScreenController.PreviousVehicleButtonClickEvent += OnPreviousVehicleButtonClickEvent;
            VehicleSelectionPanelController.SelectButtonClickEvent += OnSelectButtonClickEvent;
            VehiclePurchasePanelController.BuyVehicleButtonClickEvent += OnBuyVehicleButtonClickEvent;
            NoCoinsPanelController.BuyCoinsButtonClickEvent += OnMarketButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            SwipePanelController.SwipeEvent -= OnSwipeEvent;
            VehicleSelectionScreenController.MarketButtonClickEvent -= OnMarketButtonClickEvent;
            VehicleSelectionScreenController.SettingsButtonClickEvent -= OnSettingsButtonClickEvent;
            VehicleSelectionScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
            VehicleSelectionScreenController.NextVehicleButtonClickEvent -= OnNextVehicleButtonClickEvent;
            VehicleSelectionScreenController.PreviousVehicleButtonClickEvent -= OnPreviousVehicleButtonClickEvent;
            VehicleSelectionPanelController.SelectButtonClickEvent -= OnSelectButtonClickEvent;
            VehiclePurchasePanelController.BuyVehicleButtonClickEvent -= OnBuyVehicleButtonClickEvent;
            NoCoinsPanelController.BuyCoinsButtonClickEvent -= OnMarketButtonClickEvent;
        }        

        /// <summary>
        /// The garage is shown first because the camera target is read from its CurrentVehicle
        /// afterwards.
        /// </summary>
        private void ShowCurrentVehicle()
        {
            garageController.Show(game.level.vehicleID);
            vehicleSelectionScreenController.Show(game.level.vehicleID, game.catalog, game.player);    
            
            CameraController.Instance.SetTarget(garageController.CurrentVehicle.transform);       
        }                              

        private void ApplyVehiclePurchasingSystem(CatalogItem vehicle)
        {
            // The pop-up opens before the purchase promise settles. Only success refreshes the
            // screen. A failure is just logged and leaves the screen as it was.
            ShowItemPurchasePopUp(vehicle);

            VehiclePurchasingSystem.Apply(game.player, vehicle).Then(item =>
            {                
                RefreshVehicleSelectionScreen();
            })
            .Catch(ex =>
            {
                Debug.LogException(ex);
            });            
        }           
    }
}
