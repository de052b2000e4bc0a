Ext.define('$appnamespace$', {
    extend: 'Ext.panel.Panel',
    xtype: '$safeitemname$'
});
