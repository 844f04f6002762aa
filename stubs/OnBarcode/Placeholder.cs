namespace OnBarcode.Barcode { }
