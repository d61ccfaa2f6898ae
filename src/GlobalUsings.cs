global using RallatorContext = BemContext;
global using RallatorConstants = BemConstants;
global using BemUtil = RallatorUtil;
global using KeventId = KEventID;
