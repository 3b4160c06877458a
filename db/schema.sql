-- Pelne To: the SQL Server schema (T-SQL) and the rows a first run needs.
-- Statements are separated by GO lines. The EF model (src/Model/Entities1.ssdl)
-- describes exactly these tables and columns; change both together.
CREATE TABLE [dbo].[Tbl_Customers] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FirstName] nvarchar(100) NULL,
    [LastName] nvarchar(100) NULL,
    [Email] nvarchar(255) NULL,
    [Phone] nvarchar(50) NULL,
    [Mobile] nvarchar(50) NULL,
    [Fax] nvarchar(50) NULL,
    [Company] nvarchar(255) NULL,
    [Website] nvarchar(255) NULL,
    [Notes] nvarchar(max) NULL,
    [ISWholeSaleCustomer] bit NULL,
    [ISRetailCustomer] bit NULL,
    [UserName] nvarchar(100) NULL,
    [Password] nvarchar(100) NULL,
    [PriceList] nvarchar(50) NULL
)
GO
-- Deleting a customer (Contacts) removes its Home and Work addresses with it.
CREATE TABLE [dbo].[Tbl_Address] (
    [AddressID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CustomerID] int NOT NULL,
    [AddressType] nvarchar(50) NULL,
    [AddressLine1] nvarchar(255) NULL,
    [AddressLine2] nvarchar(255) NULL,
    [City] nvarchar(100) NULL,
    [State] nvarchar(100) NULL,
    [Zipcode] nvarchar(50) NULL,
    [Country] nvarchar(100) NULL,
    CONSTRAINT [FK_Tbl_Address_Tbl_Customers] FOREIGN KEY ([CustomerID]) REFERENCES [dbo].[Tbl_Customers] ([ID]) ON DELETE CASCADE
)
GO
CREATE TABLE [dbo].[Tbl_Employees] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FirstName] nvarchar(100) NULL,
    [LastName] nvarchar(100) NULL,
    [UserName] nvarchar(100) NULL,
    [Password] nvarchar(100) NULL,
    [SalaryPerHour] decimal(18,2) NULL,
    [IsAdmin] bit NULL
)
GO
CREATE TABLE [dbo].[Tbl_Warehouse] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Location] nvarchar(255) NULL,
    [IsHQ] bit NOT NULL,
    [IsProductionFacility] bit NOT NULL
)
GO
CREATE TABLE [dbo].[Tbl_Products] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(100) NULL,
    [Description] nvarchar(500) NULL,
    [Measure] nvarchar(100) NULL,
    [Weight] nvarchar(100) NULL,
    [EstimatedMakingTime] decimal(18,4) NULL,
    [LabourChargePerHour] decimal(18,2) NULL,
    [EstimatedCostPrice] decimal(18,2) NULL,
    [FinalCostPrice] decimal(18,2) NULL,
    [WholeSalePrice] decimal(18,2) NULL,
    [RetailPrice] decimal(18,2) NULL,
    [ConsignmentPrice] decimal(18,2) NULL,
    [PriceList1] decimal(18,2) NULL,
    [PriceList2] decimal(18,2) NULL,
    [PriceList3] decimal(18,2) NULL,
    [Picture] varbinary(max) NULL,
    [AlertCount] int NULL,
    [Status] nvarchar(50) NULL,
    [PictureName] nvarchar(255) NULL,
    [Thumbnail] varbinary(max) NULL
)
GO
CREATE TABLE [dbo].[Tbl_CostLists] (
    [CostID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Description] nvarchar(500) NULL,
    [CurrencyID] int NOT NULL,
    [UM] nvarchar(50) NULL,
    [Cost] decimal(18,2) NULL,
    [Discontinued] bit NULL
)
GO
CREATE TABLE [dbo].[Tbl_Products_BOM] (
    [ProductBOMID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ProductID] int NOT NULL,
    [CostID] int NOT NULL,
    [Quantity] decimal(18,4) NULL,
    [UM] nvarchar(50) NULL,
    [UnitCost] decimal(18,2) NULL,
    [TotalCost] decimal(18,2) NULL,
    [Description] nvarchar(500) NULL,
    CONSTRAINT [FK_Tbl_Products_BOM_Tbl_CostLists] FOREIGN KEY ([CostID]) REFERENCES [dbo].[Tbl_CostLists] ([CostID]),
    CONSTRAINT [FK_Tbl_Products_BOM_Tbl_Products] FOREIGN KEY ([ProductID]) REFERENCES [dbo].[Tbl_Products] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_ProductPriceHistory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Date] datetime NOT NULL,
    [ItemNo] int NOT NULL,
    [Code] nvarchar(100) NULL,
    [WholesalePrice] decimal(18,2) NULL,
    [RetailPrice] decimal(18,2) NULL,
    [ConsignmentPrice] decimal(18,2) NULL,
    [PriceI] decimal(18,2) NULL,
    [PriceII] decimal(18,2) NULL,
    [PriceIII] decimal(18,2) NULL,
    CONSTRAINT [FK_Tbl_ProductPriceHistory_Tbl_Products] FOREIGN KEY ([ItemNo]) REFERENCES [dbo].[Tbl_Products] ([ID])
)
GO
-- PhysicalAmount = stock on hand, worked out by the database (the pages only read it):
-- received + transferred in - transferred out - sold + adjusted (stock adjustments are signed,
-- loans take QtyAdjust down and returns put it back). QtyInTransit (released production not yet
-- received) and QtyReservedForSale (customer orders) are not part of it: the pages subtract the
-- reservation themselves where they need free stock.
CREATE TABLE [dbo].[Tbl_Inventory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [WarehouseID] int NULL,
    [ItemNo] int NOT NULL,
    [Code] nvarchar(100) NULL,
    [Description] nvarchar(500) NULL,
    [QtyReceive] int NULL,
    [QtyTransferIn] int NULL,
    [QtyTransferOut] int NULL,
    [QtySale] int NULL,
    [QtyAdjust] int NULL,
    [QtyInTransit] int NULL,
    [PhysicalAmount] AS (ISNULL([QtyReceive],0)+ISNULL([QtyTransferIn],0)-ISNULL([QtyTransferOut],0)-ISNULL([QtySale],0)+ISNULL([QtyAdjust],0)),
    [QtyReservedForSale] int NULL,
    CONSTRAINT [FK_Tbl_Inventory_Tbl_Products] FOREIGN KEY ([ItemNo]) REFERENCES [dbo].[Tbl_Products] ([ID]),
    CONSTRAINT [FK_Tbl_Inventory_Tbl_Warehouse] FOREIGN KEY ([WarehouseID]) REFERENCES [dbo].[Tbl_Warehouse] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_CustomerOrderHeader] (
    [CustomerOrderHeaderID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderDate] datetime NULL,
    [CustomerID] int NOT NULL,
    CONSTRAINT [FK_Tbl_CustomerOrderHeader_Tbl_Customers] FOREIGN KEY ([CustomerID]) REFERENCES [dbo].[Tbl_Customers] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_CustomerOrderDetail] (
    [CustomerOrderDetailID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [HeaderID] int NOT NULL,
    [ItemNo] int NOT NULL,
    [Code] nvarchar(100) NULL,
    [Description] nvarchar(500) NULL,
    [Measure] nvarchar(100) NULL,
    [Notes] nvarchar(max) NULL,
    [QuantityOrdered] int NULL,
    [UnitPrice] decimal(18,2) NULL,
    [TotalPrice] decimal(18,2) NULL,
    [ProductionOrderStatus] nvarchar(50) NULL,
    CONSTRAINT [FK_Tbl_CustomerOrderDetail_Tbl_CustomerOrderHeader] FOREIGN KEY ([HeaderID]) REFERENCES [dbo].[Tbl_CustomerOrderHeader] ([CustomerOrderHeaderID]),
    CONSTRAINT [FK_Tbl_CustomerOrderDetail_Tbl_Products] FOREIGN KEY ([ItemNo]) REFERENCES [dbo].[Tbl_Products] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_ProductionOrderHeader] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderState] nvarchar(50) NULL,
    [OrderDate] datetime NULL,
    [ReleaseDate] datetime NULL,
    [ClosedDate] datetime NULL,
    [EmployeeID] int NOT NULL,
    [EmployeeName] nvarchar(255) NULL,
    [CustomerID] int NULL,
    [WarehouseID] int NOT NULL,
    CONSTRAINT [FK_Tbl_ProductionOrderHeader_Tbl_Customers] FOREIGN KEY ([CustomerID]) REFERENCES [dbo].[Tbl_Customers] ([ID]),
    CONSTRAINT [FK_Tbl_ProductionOrderHeader_Tbl_Warehouse] FOREIGN KEY ([WarehouseID]) REFERENCES [dbo].[Tbl_Warehouse] ([ID])
)
GO
-- One FK on HeaderID; both navigations of the EF model (Tbl_ProductionOrderHeader and
-- Tbl_ProductionOrderHeader1) use it.
CREATE TABLE [dbo].[Tbl_ProductionOrderDetail] (
    [DetailID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [HeaderID] int NOT NULL,
    [ItemNo] int NOT NULL,
    [Code] nvarchar(100) NULL,
    [Description] nvarchar(500) NULL,
    [Measure] nvarchar(100) NULL,
    [Notes] nvarchar(max) NULL,
    [QuantityOrdered] int NULL,
    [CustomerOrderID] int NULL,
    CONSTRAINT [FK_Tbl_ProductionOrderDetail_Tbl_CustomerOrderHeader] FOREIGN KEY ([CustomerOrderID]) REFERENCES [dbo].[Tbl_CustomerOrderHeader] ([CustomerOrderHeaderID]),
    CONSTRAINT [FK_Tbl_ProductionOrderDetail_Tbl_Products] FOREIGN KEY ([ItemNo]) REFERENCES [dbo].[Tbl_Products] ([ID]),
    CONSTRAINT [FK_Tbl_ProductionOrderDetail_Tbl_ProductionOrderHeader] FOREIGN KEY ([HeaderID]) REFERENCES [dbo].[Tbl_ProductionOrderHeader] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_ReceivingHeader] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ReceiveDate] datetime NOT NULL,
    [WarehouseID] int NOT NULL,
    [EmployeeID] int NOT NULL
)
GO
-- No FK on ProductionOrderNumber: AddEditReceiving writes 0 when no production order is chosen.
CREATE TABLE [dbo].[Tbl_ReceivingDetail] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [HeaderID] int NOT NULL,
    [ProductionOrderNumber] int NOT NULL,
    [ItemNo] int NOT NULL,
    [Code] nvarchar(100) NULL,
    [ItemDesc] nvarchar(500) NULL,
    [Quantity] int NOT NULL,
    [UnitCost] decimal(18,2) NULL,
    [TotalCost] decimal(18,2) NULL,
    [Comments] nvarchar(max) NULL,
    CONSTRAINT [FK_Tbl_ReceivingDetail_Tbl_ReceivingHeader] FOREIGN KEY ([HeaderID]) REFERENCES [dbo].[Tbl_ReceivingHeader] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_AdjustmentHeader] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DateProcessed] datetime NOT NULL,
    [WarehouseID] int NOT NULL,
    [Who] int NOT NULL
)
GO
CREATE TABLE [dbo].[Tbl_AdjustmentDetail] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [HeaderID] int NOT NULL,
    [ItemNo] int NOT NULL,
    [ItemDesc] nvarchar(500) NULL,
    [ItemQuantity] int NOT NULL,
    [UnitCost] decimal(18,2) NOT NULL,
    [TotalCost] decimal(18,2) NOT NULL,
    [Code] nvarchar(100) NULL,
    [Why] nvarchar(max) NULL,
    CONSTRAINT [FK_Tbl_AdjustmentDetail_Tbl_AdjustmentHeader] FOREIGN KEY ([HeaderID]) REFERENCES [dbo].[Tbl_AdjustmentHeader] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_TransferHeader] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DateProcessed] datetime NOT NULL,
    [Warehouse_To] int NOT NULL,
    [Warehouse_From] int NOT NULL,
    [Who] int NOT NULL,
    [Comments] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[Tbl_TransferDetail] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [HeaderID] int NOT NULL,
    [ItemNo] int NOT NULL,
    [ItemDesc] nvarchar(500) NULL,
    [ItemQuantity] int NOT NULL,
    [UnitCost] decimal(18,2) NULL,
    [TotalCost] decimal(18,2) NULL,
    [Code] nvarchar(100) NULL,
    CONSTRAINT [FK_Tbl_TransferDetail_Tbl_TransferHeader] FOREIGN KEY ([HeaderID]) REFERENCES [dbo].[Tbl_TransferHeader] ([ID])
)
GO
-- Payment types and statuses have fixed IDs (no IDENTITY): 0 is the 'Select ...' row the sales
-- pages' drop-downs reset to.
CREATE TABLE [dbo].[Tbl_PaymentType] (
    [PaymentTypeID] int NOT NULL PRIMARY KEY,
    [TypeDescription] nvarchar(100) NULL
)
GO
CREATE TABLE [dbo].[Tbl_PaymentStatus] (
    [PaymentStatusID] int NOT NULL PRIMARY KEY,
    [StatusDescription] nvarchar(100) NULL
)
GO
CREATE TABLE [dbo].[Tbl_SaleHeader] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SaleDate] datetime NOT NULL,
    [WarehouseID] int NOT NULL,
    [EmployeeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [ChequeNumber] nvarchar(50) NULL,
    [ReceivedDate] datetime NULL,
    [Notes] nvarchar(max) NULL,
    [PaymentTypeID] int NULL,
    [PaymentStatusID] int NULL,
    CONSTRAINT [FK_Tbl_SaleHeader_Tbl_Customers] FOREIGN KEY ([CustomerID]) REFERENCES [dbo].[Tbl_Customers] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_SaleDetail] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [HeaderID] int NOT NULL,
    [Code] nvarchar(100) NULL,
    [ItemDesc] nvarchar(500) NULL,
    [ItemQuantity] int NOT NULL,
    [UnitCost] decimal(18,2) NULL,
    [TotalCost] decimal(18,2) NULL,
    [ItemNo] int NOT NULL,
    CONSTRAINT [FK_Tbl_SaleDetail_Tbl_SaleHeader] FOREIGN KEY ([HeaderID]) REFERENCES [dbo].[Tbl_SaleHeader] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_LoanHeader] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LoanDate] datetime NULL,
    [WarehouseID] int NOT NULL,
    [EmployeeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [Notes] nvarchar(max) NULL,
    CONSTRAINT [FK_Tbl_LoanHeader_Tbl_Customers] FOREIGN KEY ([CustomerID]) REFERENCES [dbo].[Tbl_Customers] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_LoanDetail] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [HeaderID] int NOT NULL,
    [Code] nvarchar(100) NULL,
    [ItemDesc] nvarchar(500) NULL,
    [ItemQuantity] int NOT NULL,
    [UnitCost] decimal(18,2) NULL,
    [TotalCost] decimal(18,2) NULL,
    [ItemNo] int NOT NULL,
    [Status] nvarchar(50) NULL,
    CONSTRAINT [FK_Tbl_LoanDetail_Tbl_LoanHeader] FOREIGN KEY ([HeaderID]) REFERENCES [dbo].[Tbl_LoanHeader] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_ReturnHeader] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ReturnDate] datetime NULL,
    [WarehouseID] int NOT NULL,
    [EmployeeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [Notes] nvarchar(max) NULL,
    CONSTRAINT [FK_Tbl_ReturnHeader_Tbl_Customers] FOREIGN KEY ([CustomerID]) REFERENCES [dbo].[Tbl_Customers] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_ReturnDetail] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [HeaderID] int NOT NULL,
    [Code] nvarchar(100) NULL,
    [ItemDesc] nvarchar(500) NULL,
    [ItemQuantity] int NOT NULL,
    [ItemNo] int NOT NULL,
    CONSTRAINT [FK_Tbl_ReturnDetail_Tbl_ReturnHeader] FOREIGN KEY ([HeaderID]) REFERENCES [dbo].[Tbl_ReturnHeader] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_ProductionEntries] (
    [EntryID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DateOfEntry] datetime NOT NULL,
    [EntryMadebyEmployee] int NOT NULL,
    [WarehouseID] int NOT NULL,
    CONSTRAINT [FK_Tbl_ProductionEntries_Tbl_Employees] FOREIGN KEY ([EntryMadebyEmployee]) REFERENCES [dbo].[Tbl_Employees] ([ID]),
    CONSTRAINT [FK_Tbl_ProductionEntries_Tbl_Warehouse] FOREIGN KEY ([WarehouseID]) REFERENCES [dbo].[Tbl_Warehouse] ([ID])
)
GO
CREATE TABLE [dbo].[Tbl_ProductionEntryHeader] (
    [ProductionEntryID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EmployeeId] int NULL,
    [EmployeeName] nvarchar(255) NULL,
    [ProductionDate] datetime NULL,
    [ItemNo] int NOT NULL,
    [Code] nvarchar(100) NULL,
    [Description] nvarchar(500) NULL,
    [Quantity] int NULL,
    [ActualTimeTaken] decimal(18,4) NULL,
    [SalaryPerHour] decimal(18,2) NULL,
    [LabourCost] decimal(18,2) NULL,
    [MaterialCost] decimal(18,2) NULL,
    [TotalCost] decimal(18,2) NULL,
    [CostPerItem] decimal(18,2) NULL,
    [Measure] nvarchar(100) NULL,
    [Weight] nvarchar(100) NULL,
    [Notes] nvarchar(max) NULL,
    [EntryID] int NOT NULL,
    CONSTRAINT [FK_Tbl_ProductionEntryHeader_Tbl_Products] FOREIGN KEY ([ItemNo]) REFERENCES [dbo].[Tbl_Products] ([ID]),
    CONSTRAINT [FK_Tbl_ProductionEntryHeader_Tbl_ProductionEntries] FOREIGN KEY ([EntryID]) REFERENCES [dbo].[Tbl_ProductionEntries] ([EntryID])
)
GO
CREATE TABLE [dbo].[Tbl_ProductionEntryDetails] (
    [ProductionEntryDetailId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ProductionEntryHeaderId] int NOT NULL,
    [MaterialId] int NOT NULL,
    [StandardQuantity] decimal(18,4) NULL,
    [ActualQuantity] decimal(18,4) NULL,
    [UM] nvarchar(50) NULL,
    [UnitCost] decimal(18,2) NULL,
    [TotalCost] decimal(18,2) NULL,
    [Description] nvarchar(500) NULL,
    [ItemNo] int NOT NULL,
    [Code] nvarchar(100) NULL,
    CONSTRAINT [FK_Tbl_ProductionEntryDetails_Tbl_CostLists] FOREIGN KEY ([MaterialId]) REFERENCES [dbo].[Tbl_CostLists] ([CostID]),
    CONSTRAINT [FK_Tbl_ProductionEntryDetails_Tbl_ProductionEntryHeader] FOREIGN KEY ([ProductionEntryHeaderId]) REFERENCES [dbo].[Tbl_ProductionEntryHeader] ([ProductionEntryID])
)
GO
INSERT INTO [dbo].[Tbl_Employees] ([FirstName], [LastName], [UserName], [Password], [SalaryPerHour], [IsAdmin]) VALUES (N'Admin', N'Admin', N'admin', N'admin', 0, 1)
GO
INSERT INTO [dbo].[Tbl_PaymentType] ([PaymentTypeID], [TypeDescription]) VALUES (0, N'Select Payment Type')
GO
INSERT INTO [dbo].[Tbl_PaymentType] ([PaymentTypeID], [TypeDescription]) VALUES (1, N'Cash')
GO
INSERT INTO [dbo].[Tbl_PaymentType] ([PaymentTypeID], [TypeDescription]) VALUES (2, N'Cheque')
GO
INSERT INTO [dbo].[Tbl_PaymentStatus] ([PaymentStatusID], [StatusDescription]) VALUES (0, N'Select Payment Status')
GO
INSERT INTO [dbo].[Tbl_PaymentStatus] ([PaymentStatusID], [StatusDescription]) VALUES (1, N'UnPaid')
GO
INSERT INTO [dbo].[Tbl_PaymentStatus] ([PaymentStatusID], [StatusDescription]) VALUES (2, N'Partly Paid')
GO
INSERT INTO [dbo].[Tbl_PaymentStatus] ([PaymentStatusID], [StatusDescription]) VALUES (3, N'Fully Paid')
GO
INSERT INTO [dbo].[Tbl_CostLists] ([Description], [CurrencyID], [UM], [Cost], [Discontinued]) VALUES (N'Other', 1, N'Each', 0, 0)
GO
