/*
 * Ribbon gallery of cloud services in which each GalleryItem carries its CloudService as Data, so
 * reading or setting the selection maps straight between items and services.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using Elegant.Ui;

namespace brilaLio
{
	class ServiceGallery : Gallery
	{
		public CloudService SelectedService
        {
            get
            {
                var item = (GalleryItem)SelectedItem;
                if (item == null)
                    return null;

                // Data holds the service given to AddService.
                return (CloudService)item.Data;
            }
            set
            {
                // Selects and scrolls to the first item whose service is == value; when none
                // matches, the selection is left unchanged.
                foreach (GalleryItem item in Items)
                {
                    var service = (CloudService)item.Data;
                    if (service == value)
                    {
                        this.SelectedItem = item;
                        this.EnsureItemVisible(item);
                        return;
                    }
                }
            }
        }
		
		public ServiceGallery()
		{          
			// Each row shows one to three 60-pixel square items.
			MaximumItemsInRowCount = 3;
            MinimumItemsInRowCount = 1;

            ItemWidth = 60;
            ItemHeight = 60;

            ItemContentPadding = new Padding(6);

            InteractionMode = GalleryInteractionMode.Default;

            InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:Expanded";
            SmallImages.Images.AddRange(new ControlImage[] { 
                new ControlImage("Normal", Properties.Resources.Service16) 
			});

            Id = "fd514931-1599-4958-848a-a540fb853f6b";
            ExpandButtonVisible = false;
            Text = "Services";
		}
		
        public void AddService(CloudService service)
        {            
            // The service becomes the item's data, its icon the image and its name the caption.
            var item = new GalleryItem(service, service.Icon, null, service.Name, null);            
           	Items.Add(item);          
        }

        public void AddServices(IEnumerable<CloudService> services)
        {
            foreach (var service in services)
            {
                AddService(service);
            }
        }	       
	}
}
