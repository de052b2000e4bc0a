Ext.define('$appnamespace$', {
    extend: 'Ext.panel.Panel',
    xtype: '$safeitemnamelower$',
    title: '$packagename$'
});
